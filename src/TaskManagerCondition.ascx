<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.AssetManagement.TaskManagerCondition" %>
<w:GroupBox runat="server" ID="gbCondition">
  <w:AssetControl runat="server" ID="acAsset" Property="InspSched.Asset" /><br />
  Inspection source <w:EditBox runat="server" ID="ebInspectionSource" />
  Inspection type <w:EditBox runat="server" ID="ebInspType" PopupRule="OnInspectionTypePopup" /><br />
  Assigned to <w:EditBox runat="server" ID="ebAssignTo" Property="InspSched.AssignedTo.EmployeeID" />
  Responsibility <w:EditBox runat="server" ID="ebResponsibility" Property="InspSched.Responsibility.Code" />
  Days in advance <w:EditBox runat="server" ID="ebDaysInAdvance" DataType="Integer" Columns="4" />
</w:GroupBox>
<w:NavigationBar runat="server" ID="nbCondition">
  <w:Button runat="server" ID="btnMatching" Text="View matching schedules" Rule="ViewMatchingSchedules" />
</w:NavigationBar>
