<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head><title>Asset Group</title></head>
<body>
<form id="form1" runat="server">
  <w:GroupBox runat="server" ID="gbGroup">
    Asset group <w:Label runat="server" ID="lbGroupID" Property="AssetGroup.AssetGroupID" />
    <w:Label runat="server" ID="lbDescription" Property="AssetGroup.Description" />
  </w:GroupBox>
  <w:Grid runat="server" ID="gdGroupAssets">
    <w:GridColumn runat="server" ID="gcAssetID" HeaderText="Asset ID" />
    <w:GridColumn runat="server" ID="gcAssetType" HeaderText="Asset type" />
    <w:GridColumn runat="server" ID="gcExpireDate" HeaderText="Expires" />
  </w:Grid>
  <w:NavigationBar runat="server" ID="nbGroup">
    <w:Button runat="server" ID="btnClose" Text="Close" Rule="FinishRule" />
  </w:NavigationBar>
</form>
</body>
</html>
