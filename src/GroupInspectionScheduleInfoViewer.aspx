<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.AssetManagement.GroupInspectionScheduleInfoViewer" %>
<!DOCTYPE html>
<html>
<head><title>Group Inspection Schedule</title></head>
<body>
<form id="form1" runat="server">
  <w:GroupBox runat="server" ID="GroupBox1">
    Group inspection schedule <w:Label runat="server" ID="lbGISNo" Property="GroupInspSched.GroupInspectionScheduleKey" />
    <w:GroupArea runat="server" ID="GROUPAREA1">
      Asset group <w:EditBox runat="server" ID="ebAssetGroup" Property="GroupInspSched.AssetGroup.AssetGroupID" />
      Asset type <w:DropDownBox runat="server" ID="ddbAssetType" Property="GroupInspSched.AssetType.AssetType" Rule="OnAssetTypeSelect" /><br />
      Source <w:DropDownBox runat="server" ID="ddbInspSource" Property="GroupInspSched.InspectionSource"><asp:ListItem Value="S" Text="Service" /></w:DropDownBox>
      Inspection type <w:EditBox runat="server" ID="ebInspType" PopupRule="OnInspectionTypePopup" />
    </w:GroupArea>
    <w:GroupArea runat="server" ID="GROUPAREA2">
      Assigned to <w:EditBox runat="server" ID="EditBox3" Property="GroupInspSched.AssignedTo.EmployeeID" />
      Responsibility <w:EditBox runat="server" ID="EditBox4" Property="GroupInspSched.Responsibility.Code" />
    </w:GroupArea>
    <w:GroupArea runat="server" ID="GROUPAREA3">
      Reschedule by <w:DropDownBox runat="server" ID="ddbResched" Property="GroupInspSched.RescheduleBy"><asp:ListItem Value="S" Text="Scheduled Date" /><asp:ListItem Value="C" Text="Completion Date" /></w:DropDownBox>
      Every <w:EditBox runat="server" ID="ebInterval" Property="GroupInspSched.TimeInterval" DataType="Integer" Columns="4" />
      <w:DropDownBox runat="server" ID="ddbSchedType" Property="GroupInspSched.ScheduleType"><asp:ListItem Value="D" Text="Days" /><asp:ListItem Value="W" Text="Weeks" /><asp:ListItem Value="M" Text="Months" /><asp:ListItem Value="Y" Text="Years" /></w:DropDownBox><br />
      Next scheduled <w:EditBox runat="server" ID="ebNextSched" Property="GroupInspSched.NextScheduledDate" DataType="Date" />
      <w:Label runat="server" ID="lblCalcNext" />
      Cycle from <w:EditBox runat="server" ID="ebCycleFrom" Property="GroupInspSched.CycleFrom" DataType="Date" />
      to <w:EditBox runat="server" ID="ebCycleTo" Property="GroupInspSched.CycleTo" DataType="Date" />
      Expires <w:EditBox runat="server" ID="ebExpireDate" Property="GroupInspSched.ExpireDate" DataType="Date" />
    </w:GroupArea>
    <w:GroupArea runat="server" ID="GROUPAREA4">
      <w:CheckBox runat="server" ID="cbWeekdays" Property="GroupInspSched.ValidOnWeekday" Text="Weekdays" />
      <w:CheckBox runat="server" ID="ebWeekends" Property="GroupInspSched.ValidOnWeekend" Text="Weekends" />
      <w:CheckBox runat="server" ID="cbHolidays" Property="GroupInspSched.ValidOnHolidays" Text="Holidays" />
      <w:CheckBox runat="server" ID="cbEndOfMonth" Property="GroupInspSched.EndOfMonth" Text="End of month" />
      <w:CheckBox runat="server" ID="cbOnHold" Property="GroupInspSched.OnHold" Text="On hold" />
      <w:HTMLComments runat="server" ID="HTMLComments1" Text="Save keeps the changes; Next and Previous move between group schedules." />
    </w:GroupArea>
  </w:GroupBox>
  <w:NavigationBar runat="server" ID="nbGroupInspSched">
    <w:Button runat="server" ID="btnPrevious" Text="Previous" Rule="InfoPreviousButtonClicked" />
    <w:Button runat="server" ID="btnNext" Text="Next" Rule="InfoNextButtonClicked" />
    <w:Button runat="server" ID="btnSave" Text="Save" Rule="DefaultUpdateRule" />
    <w:Button runat="server" ID="btnGroup" Text="View asset group" Rule="ViewGroupProject" />
    <w:Button runat="server" ID="btnClose" Text="Close" Rule="FinishRule" />
  </w:NavigationBar>
</form>
</body>
</html>
