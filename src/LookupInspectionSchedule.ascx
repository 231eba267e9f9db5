<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.AssetManagement.LookupInspectionSchedule" %>
<h2>Search Inspection Schedules</h2>
<w:GroupBox runat="server" ID="GBWaterHydrantLookup">
  Schedule number <w:EditBox runat="server" ID="ebISKey" Property="InspectionSchedule.InspectionScheduleKey" DataType="Integer" />
  <w:AssetControl runat="server" ID="acAsset" Property="InspectionSchedule.Asset" /><br />
  Assigned to <w:EditBox runat="server" ID="ebAssignTo" Property="InspectionSchedule.AssignedTo.EmployeeID" />
  Responsibility <w:EditBox runat="server" ID="ebResponsibility" Property="InspectionSchedule.Responsibility.Code" />
</w:GroupBox>
<w:NavigationBar runat="server" ID="nbInspSched">
  <w:Button runat="server" ID="button1" Text="Search" Rule="PerformSearch" />
  <w:MenuCommand runat="server" ID="menuCommand3" Text="Generate inspections" Rule="GenerateInspections" />
</w:NavigationBar>
<w:SearchGridLayout runat="server" ID="SearchGridLayout1">
  <w:Grid runat="server" ID="gdSearch" ZoomRule="OnGridZoom" ZoomField="COMPKEY">
    <w:GridColumn runat="server" ID="scheduleKey" HeaderText="Schedule" Property="InspectionSchedule.InspectionScheduleKey" />
    <w:GridColumn runat="server" ID="assetID" HeaderText="Asset ID" DataField="UNITID" />
    <w:GridColumn runat="server" ID="assetType" HeaderText="Asset type" DataField="COMPTYPE" />
    <w:GridColumn runat="server" ID="inspSource" HeaderText="Source" DataField="INSPSOURCE" />
    <w:GridColumn runat="server" ID="inspType" HeaderText="Inspection type" DataField="ADDBY" />
    <w:GridColumn runat="server" ID="rescheduleBy" HeaderText="Reschedule by" DataField="RESCHEDBY" />
    <w:GridColumn runat="server" ID="nextScheduled" HeaderText="Next scheduled" DataField="NEXTSCHED" />
  </w:Grid>
</w:SearchGridLayout>
