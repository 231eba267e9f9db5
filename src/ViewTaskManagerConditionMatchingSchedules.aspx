<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.AssetManagement.ViewTaskManagerConditionMatchingSchedules" %>
<!DOCTYPE html>
<html>
<head><title>Matching Schedules</title></head>
<body>
<form id="form1" runat="server">
  <w:Grid runat="server" ID="Grid1">
    <w:GridColumn runat="server" ID="gcScheduleNumber" HeaderText="Schedule" />
    <w:GridColumn runat="server" ID="gcAssetID" HeaderText="Asset ID" />
    <w:GridColumn runat="server" ID="gcInspectionSource" HeaderText="Source" />
    <w:GridColumn runat="server" ID="gcInspectionType" HeaderText="Inspection type" />
  </w:Grid>
  <w:NavigationBar runat="server" ID="nbMatching">
    <w:Button runat="server" ID="btnOK" Text="OK" Rule="OnClickOK" />
  </w:NavigationBar>
</form>
</body>
</html>
