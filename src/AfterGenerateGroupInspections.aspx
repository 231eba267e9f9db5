<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.AssetManagement.AfterGenerateGroupInspections" %>
<!DOCTYPE html>
<html>
<head><title>Generated Inspections</title></head>
<body>
<form id="form1" runat="server">
  <w:GroupBox runat="server" ID="GroupBox1">
    <w:Label runat="server" ID="lbInspGenMsg" />
  </w:GroupBox>
  <w:Grid runat="server" ID="gdGenInsp">
    <w:GridColumn runat="server" ID="gcInspNo" HeaderText="Inspection" />
    <w:GridColumn runat="server" ID="gcAssetGroup" HeaderText="Asset group" />
    <w:GridColumn runat="server" ID="gcAssetType" HeaderText="Asset type" />
    <w:GridColumn runat="server" ID="gcInspSource" HeaderText="Source" />
    <w:GridColumn runat="server" ID="gcInspType" HeaderText="Inspection type" />
    <w:GridColumn runat="server" ID="gcNextSchedDateTime" HeaderText="Scheduled" />
  </w:Grid>
  <w:NavigationBar runat="server" ID="NavigationBar1">
    <w:Button runat="server" ID="btnOK" Text="OK" Rule="OnClickOK" />
  </w:NavigationBar>
</form>
</body>
</html>
