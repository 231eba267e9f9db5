<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.AssetManagement.AfterSaveInspSchedule" %>
<!DOCTYPE html>
<html>
<head><title>Inspection Schedule</title></head>
<body>
<form id="form1" runat="server">
  <w:GroupBox runat="server" ID="GroupBox1">
    <w:Label runat="server" ID="Label1" Text="Inspection schedule" /> <w:Label runat="server" ID="lbISNo" /> <w:Label runat="server" ID="lbMessage" />
  </w:GroupBox>
  <w:NavigationBar runat="server" ID="nbInspSched">
    <w:Button runat="server" ID="btnView" Text="View" Rule="OnOpenViewer" />
    <w:Button runat="server" ID="btnFinish" Text="Finish" Rule="FinishRule" />
  </w:NavigationBar>
</form>
</body>
</html>
