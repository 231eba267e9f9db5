<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head><title>Inspection Type</title></head>
<body>
<form id="form1" runat="server">
  <w:Grid runat="server" ID="gdInspTypes" ZoomRule="OnPick" ZoomField="gcInspTypeKey" ZoomText="Select">
    <w:GridColumn runat="server" ID="gcInspTypeKey" HeaderText="Key" />
    <w:GridColumn runat="server" ID="gcInspType" HeaderText="Inspection type" />
  </w:Grid>
  <w:NavigationBar runat="server" ID="nbPopup">
    <w:Button runat="server" ID="btnCancel" Text="Cancel" Rule="FinishRule" />
  </w:NavigationBar>
</form>
</body>
</html>
