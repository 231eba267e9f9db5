<%@ Page Language="C#" AutoEventWireup="false" %>
<!DOCTYPE html>
<html>
<head><title>Inspection schedules</title></head>
<body>
<h1>Inspection schedules</h1>
<form id="f0" method="get" action="Applet.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.CreateInspectionScheduleApplet" /><input type="hidden" name="sig" value="" />
  <b>Create an inspection schedule</b>
  <input type="submit" value="Open" />
</form>
<form id="f1" method="get" action="Applet.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.CreateInspectionScheduleApplet" /><input type="hidden" name="sig" value="Object" />
  <b>Create an inspection schedule for an asset type</b>
  <label>Asset type <input type="text" name="a0" /></label>
  <input type="submit" value="Open" />
</form>
<form id="f2" method="get" action="Applet.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.CreateInspectionScheduleApplet" /><input type="hidden" name="sig" value="Int32,Int32,String" />
  <b>Create an inspection schedule for an asset and inspection type</b>
  <label>Asset key <input type="text" name="a0" /></label>
  <label>Inspection type key <input type="text" name="a1" /></label>
  <label>Source <input type="text" name="a2" /></label>
  <input type="submit" value="Open" />
</form>
<form id="f3" method="get" action="Applet.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.CreateInspectionScheduleApplet" /><input type="hidden" name="sig" value="Int32,Int32" />
  <b>Create an inspection schedule for an asset</b>
  <label>Asset type <input type="text" name="a0" /></label>
  <label>Asset key <input type="text" name="a1" /></label>
  <input type="submit" value="Open" />
</form>
<form id="f4" method="get" action="Applet.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.CreateInspectionScheduleApplet" /><input type="hidden" name="sig" value="Int32,Int32,Int32" />
  <b>Update an inspection schedule</b>
  <label>Asset type <input type="text" name="a0" /></label>
  <label>Asset key <input type="text" name="a1" /></label>
  <label>Schedule number <input type="text" name="a2" /></label>
  <input type="submit" value="Open" />
</form>
<form id="f5" method="get" action="Applet.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.InspectionScheduleInfoViewerApplet" /><input type="hidden" name="sig" value="Int32" />
  <b>View an inspection schedule</b>
  <label>Schedule number <input type="text" name="a0" /></label>
  <input type="submit" value="Open" />
</form>
<form id="f6" method="get" action="Applet.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.LookupInspectionScheduleApplet" /><input type="hidden" name="sig" value="" />
  <b>Search inspection schedules</b>
  <input type="submit" value="Open" />
</form>
<form id="f7" method="get" action="Applet.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.LookupInspectionScheduleApplet" /><input type="hidden" name="sig" value="Object" />
  <b>Search inspection schedules of an asset type</b>
  <label>Asset type <input type="text" name="a0" /></label>
  <input type="submit" value="Open" />
</form>
<form id="f8" method="get" action="Applet.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.CreateGroupInspectionScheduleApplet" /><input type="hidden" name="sig" value="" />
  <b>Create a group inspection schedule</b>
  <input type="submit" value="Open" />
</form>
<form id="f9" method="get" action="Applet.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.CreateGroupInspectionScheduleApplet" /><input type="hidden" name="sig" value="Object" />
  <b>Create a group inspection schedule for an asset type</b>
  <label>Asset type <input type="text" name="a0" /></label>
  <input type="submit" value="Open" />
</form>
<form id="f10" method="get" action="Applet.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.CreateGroupInspectionScheduleApplet" /><input type="hidden" name="sig" value="Int32" />
  <b>Update a group inspection schedule</b>
  <label>Group schedule number <input type="text" name="a0" /></label>
  <input type="submit" value="Open" />
</form>
<form id="f11" method="get" action="Applet.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.GroupInspectionScheduleInfoViewerApplet" /><input type="hidden" name="sig" value="Int32" />
  <b>View a group inspection schedule</b>
  <label>Group schedule number <input type="text" name="a0" /></label>
  <input type="submit" value="Open" />
</form>
<form id="f12" method="get" action="Applet.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.LookupGroupInspectionScheduleApplet" /><input type="hidden" name="sig" value="" />
  <b>Search group inspection schedules</b>
  <input type="submit" value="Open" />
</form>
<form id="f13" method="get" action="Applet.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.LookupGroupInspectionScheduleApplet" /><input type="hidden" name="sig" value="String" />
  <b>Search group inspection schedules of an asset type</b>
  <label>Asset type <input type="text" name="a0" /></label>
  <input type="submit" value="Open" />
</form>
<form id="t0" method="get" action="TaskConfig.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.TaskManagerConditionApplet" />
  <b>Task condition for an asset</b> <input type="submit" value="Open" />
</form>
<form id="t1" method="get" action="TaskConfig.axd">
  <input type="hidden" name="moniker" value="Welririx.AssetManagement.TaskManagerGroupConditionApplet" />
  <b>Task condition for an asset group</b> <input type="submit" value="Open" />
</form>
</body>
</html>
