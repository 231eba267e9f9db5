<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head><title>Inspection</title></head>
<body>
<form id="form1" runat="server">
  <w:GroupBox runat="server" ID="gbInspection">
    Inspection <w:Label runat="server" ID="lbInspNo" Property="Inspection.InspectionKey" />
    <w:Label runat="server" ID="lbInspType" /> scheduled <w:Label runat="server" ID="lbSchedDate" Property="Inspection.ScheduledDate" /><br />
    Asset <w:Label runat="server" ID="lbAssetID" Property="Inspection.Asset.ID" />
    Asset group <w:Label runat="server" ID="lbGroupID" Property="Inspection.AssetGroup.AssetGroupID" />
    Asset type <w:Label runat="server" ID="lbAssetType" Property="Inspection.AssetType.FullDisplayName" /><br />
    Schedule <w:Label runat="server" ID="lbSchedule" Property="Inspection.InspectionScheduleKey" />
    Group schedule <w:Label runat="server" ID="lbGroupSchedule" Property="Inspection.GroupInspectionScheduleKey" />
    Assigned to <w:Label runat="server" ID="lbAssignedTo" Property="Inspection.AssignedTo.EmployeeID" />
  </w:GroupBox>
  <w:NavigationBar runat="server" ID="nbInspection">
    <w:Button runat="server" ID="btnClose" Text="Close" Rule="FinishRule" />
  </w:NavigationBar>
</form>
</body>
</html>
