<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.AssetManagement.GroupInspectionDue" %>
<!DOCTYPE html>
<html>
<head><title>Select Date Range</title></head>
<body>
<form id="form1" runat="server">
  <w:GroupBox runat="server" ID="GroupBox1">
    <w:Label runat="server" ID="Label1" Text="Generate inspections due up to" />
    <w:EditBox runat="server" ID="theDateBox" DataType="Date" />
  </w:GroupBox>
  <w:NavigationBar runat="server" ID="NavigationBar1">
    <w:Button runat="server" ID="btnOK" Text="OK" Rule="OnClickOK" />
  </w:NavigationBar>
</form>
</body>
</html>
