<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.AssetManagement.TaskManagerGroupCondition" %>
<w:GroupBox runat="server" ID="gbCondition">
  Asset group <w:EditBox runat="server" ID="ebAssetGroup" Property="GroupInspSched.AssetGroup.AssetGroupID" />
  Asset type <w:DropDownBox runat="server" ID="ddbAssetType" Property="GroupInspSched.AssetType.AssetType" /><br />
  Inspection source <w:EditBox runat="server" ID="ebInspectionSource" />
  Inspection type <w:EditBox runat="server" ID="ebInspType" PopupRule="OnInspectionTypePopup" /><br />
  Assigned to <w:EditBox runat="server" ID="ebAssignTo" Property="GroupInspSched.AssignedTo.EmployeeID" />
  Responsibility <w:EditBox runat="server" ID="ebResponsibility" Property="GroupInspSched.Responsibility.Code" />
  Days in advance <w:EditBox runat="server" ID="ebDaysInAdvance" DataType="Integer" Columns="4" />
</w:GroupBox>
<w:NavigationBar runat="server" ID="nbCondition">
  <w:Button runat="server" ID="btnMatching" Text="View matching schedules" Rule="ViewMatchingSchedules" />
</w:NavigationBar>
