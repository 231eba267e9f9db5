<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.AssetManagement.ViewTaskManagerGroupConditionMatchingSchedules" %>
<!DOCTYPE html>
<html>
<head><title>Matching Group Schedules</title></head>
<body>
<form id="form1" runat="server">
  <w:Grid runat="server" ID="Grid1">
    <w:GridColumn runat="server" ID="gcScheduleNumber" HeaderText="Group schedule" />
    <w:GridColumn runat="server" ID="gcAssetGroup" HeaderText="Asset group" />
    <w:GridColumn runat="server" ID="gcAssetType" HeaderText="Asset type" />
    <w:GridColumn runat="server" ID="gcInspectionSource" HeaderText="Source" />
    <w:GridColumn runat="server" ID="gcInspectionType" HeaderText="Inspection type" />
  </w:Grid>
  <w:NavigationBar runat="server" ID="nbMatching">
    <w:Button runat="server" ID="btnOK" Text="OK" Rule="OnClickOK" />
  </w:NavigationBar>
</form>
</body>
</html>
