<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.AssetManagement.AfterSaveGroupInspSchedule" %>
<!DOCTYPE html>
<html>
<head><title>Group Inspection Schedule</title></head>
<body>
<form id="form1" runat="server">
  <w:GroupBox runat="server" ID="GroupBox1">
    <w:Label runat="server" ID="Label1" Text="Group inspection schedule" /> <w:Label runat="server" ID="lbGISNo" /> <w:Label runat="server" ID="lbMessage" />
  </w:GroupBox>
  <w:NavigationBar runat="server" ID="NavigationBar1">
    <w:Button runat="server" ID="btnView" Text="View" Rule="OnOpenViewer" />
    <w:Button runat="server" ID="btnFinish" Text="Finish" Rule="FinishRule" />
  </w:NavigationBar>
</form>
</body>
</html>
