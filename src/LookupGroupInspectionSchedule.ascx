<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.AssetManagement.LookupGroupInspectionSchedule" %>
<h2>Search Group Inspection Schedules</h2>
<w:GroupBox runat="server" ID="GBWaterHydrantLookup">
  Group schedule number <w:EditBox runat="server" ID="ebGISKey" Property="GroupInspectionSchedule.GroupInspectionScheduleKey" DataType="Integer" />
  Asset type <w:DropDownBox runat="server" ID="SearchCombo_ddbAssetType" Property="GroupInspectionSchedule.AssetType" />
  <w:DropDownBox runat="server" ID="ddbAssetType" Visible="false" /><br />
  Assigned to <w:EditBox runat="server" ID="ebAssignTo" Property="GroupInspectionSchedule.AssignedTo.EmployeeID" />
  Responsibility <w:EditBox runat="server" ID="ebResponsibility" Property="GroupInspectionSchedule.Responsibility.Code" />
</w:GroupBox>
<w:NavigationBar runat="server" ID="nbGroupInspSched">
  <w:Button runat="server" ID="button1" Text="Search" Rule="PerformSearch" />
  <w:MenuCommand runat="server" ID="menuCommand2" Text="Generate group inspections" Rule="GenerateGroupInspections" />
</w:NavigationBar>
<w:SearchGridLayout runat="server" ID="SearchGridLayout1">
  <w:Grid runat="server" ID="gdSearch">
    <w:GridColumn runat="server" ID="gridColumn1" HeaderText="Group schedule" Property="GroupInspectionSchedule.GroupInspectionScheduleKey" />
    <w:GridColumn runat="server" ID="assetGroup" HeaderText="Asset group" DataField="GROUPKEY" />
    <w:GridColumn runat="server" ID="assetTypeKey" HeaderText="Asset type" DataField="COMPTYPE" />
    <w:GridColumn runat="server" ID="inspSource" HeaderText="Source" DataField="INSPSOURCE" />
    <w:GridColumn runat="server" ID="inspTypeKey" HeaderText="Inspection type" DataField="ADDBY" />
    <w:GridColumn runat="server" ID="rescheduleMethod" HeaderText="Reschedule by" DataField="RESCHEDBY" />
    <w:GridColumn runat="server" ID="scheduledDate" HeaderText="Next scheduled" DataField="NEXTSCHED" />
  </w:Grid>
</w:SearchGridLayout>
