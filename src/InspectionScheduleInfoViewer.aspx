<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.AssetManagement.InspectionScheduleInfoViewer" %>
<%@ Register TagPrefix="p" Namespace="Welririx.Property" Assembly="Welririx" %>
<!DOCTYPE html>
<html>
<head><title>Inspection Schedule</title></head>
<body>
<form id="form1" runat="server">
  <w:Label runat="server" ID="Label1" Text="Inspection schedule" /> <w:Label runat="server" ID="lbISNo" Property="InspSched.InspectionScheduleKey" />
  <w:GroupArea runat="server" ID="GROUPAREA1">
    <w:AssetControl runat="server" ID="acAsset" Property="InspSched.Asset" Rule="OnAssetTypeSelect" /><br />
    Source <w:DropDownBox runat="server" ID="ddbInspSource" Property="InspSched.InspectionSource"><asp:ListItem Value="S" Text="Service" /></w:DropDownBox>
    Inspection type <w:EditBox runat="server" ID="ebInspType" PopupRule="OnInspectionTypePopup" />
    <p:AddressControl runat="server" ID="AddressControl1" />
  </w:GroupArea>
  <w:GroupArea runat="server" ID="GROUPAREA2">
    Assigned to <w:EditBox runat="server" ID="ebAssignedTo" Property="InspSched.AssignedTo.EmployeeID" />
    Responsibility <w:EditBox runat="server" ID="ebResponsibility" Property="InspSched.Responsibility.Code" />
  </w:GroupArea>
  <w:GroupArea runat="server" ID="GROUPAREA3">
    Reschedule by <w:DropDownBox runat="server" ID="ddbResched" Property="InspSched.RescheduleBy"><asp:ListItem Value="S" Text="Scheduled Date" /><asp:ListItem Value="C" Text="Completion Date" /></w:DropDownBox>
    Every <w:EditBox runat="server" ID="ebInterval" Property="InspSched.TimeInterval" DataType="Integer" Columns="4" />
    <w:DropDownBox runat="server" ID="ddpSchedType" Property="InspSched.ScheduleType"><asp:ListItem Value="D" Text="Days" /><asp:ListItem Value="W" Text="Weeks" /><asp:ListItem Value="M" Text="Months" /><asp:ListItem Value="Y" Text="Years" /></w:DropDownBox>
    or every usage of <w:EditBox runat="server" ID="ebReschedByUsageValue" Property="InspSched.UsageInterval" DataType="Decimal" Columns="8" />
    <w:EditBox runat="server" ID="ebUsageUOM" Columns="6" /><br />
    Next scheduled <w:EditBox runat="server" ID="ebNextSched" Property="InspSched.NextScheduledDate" DataType="Date" />
    Last completed <w:EditBox runat="server" ID="ebLastCompleted" Property="InspSched.LastCompletedDate" DataType="Date" /><br />
    Cycle from <w:EditBox runat="server" ID="ebCycleFrom" Property="InspSched.CycleFrom" DataType="Date" />
    to <w:EditBox runat="server" ID="ebCycleTo" Property="InspSched.CycleTo" DataType="Date" />
    Expires <w:EditBox runat="server" ID="ebExpireDate" Property="InspSched.ExpireDate" DataType="Date" />
  </w:GroupArea>
  <w:GroupArea runat="server" ID="GROUPAREA4">
    <w:GroupBox runat="server" ID="gbWorkDayOptions">
      <w:CheckBox runat="server" ID="cbWeekdays" Property="InspSched.ValidOnWeekday" Text="Weekdays" />
      <w:CheckBox runat="server" ID="cbWeekends" Property="InspSched.ValidOnWeekend" Text="Weekends" />
      <w:CheckBox runat="server" ID="cbHolidays" Property="InspSched.ValidOnHolidays" Text="Holidays" />
      <w:CheckBox runat="server" ID="cbEndOfMonth" Property="InspSched.EndOfMonth" Text="End of month" />
    </w:GroupBox>
  </w:GroupArea>
  <w:GroupArea runat="server" ID="GROUPAREA5"><w:HTMLComments runat="server" ID="HTMLComments2" Text="Save keeps the changes; Next and Previous move between schedules." /></w:GroupArea>
  <w:GroupArea runat="server" ID="GroupArea7">
    <w:NavigationBar runat="server" ID="nbInspSched">
      <w:Button runat="server" ID="btnPrevious" Text="Previous" Rule="InfoPreviousButtonClicked" />
      <w:Button runat="server" ID="btnNext" Text="Next" Rule="InfoNextButtonClicked" />
      <w:Button runat="server" ID="btnSave" Text="Save" Rule="DefaultUpdateRule" />
      <w:Button runat="server" ID="btnClose" Text="Close" Rule="FinishRule" />
    </w:NavigationBar>
  </w:GroupArea>
</form>
</body>
</html>
