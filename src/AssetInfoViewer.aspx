<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head><title>Asset</title></head>
<body>
<form id="form1" runat="server">
  <w:GroupBox runat="server" ID="gbAsset">
    Asset ID <w:Label runat="server" ID="lbAssetID" Property="Asset.ID" /><br />
    Asset type <w:Label runat="server" ID="lbAssetType" Property="Asset.AssetType.AssetType" />
    <w:Label runat="server" ID="lbAssetTypeName" Property="Asset.AssetType.Description" /><br />
    Usage unit <w:Label runat="server" ID="lbUsageUOM" Property="Asset.UsageUOM" /><br />
    Expires <w:Label runat="server" ID="lbExpireDate" Property="Asset.ExpireDate" />
  </w:GroupBox>
  <w:NavigationBar runat="server" ID="nbAsset">
    <w:Button runat="server" ID="btnClose" Text="Close" Rule="FinishRule" />
  </w:NavigationBar>
</form>
</body>
</html>
