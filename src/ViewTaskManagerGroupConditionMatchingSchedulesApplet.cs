/*
 * Lists the group inspection schedules that match filter values chosen by the caller. InitView
 * takes display values, turns the inspection source into a one-letter code, and looks up the
 * inspection type's numeric key through an asset-specific inspection type table. It opens the
 * window only if that lookup finds data. The filter fields persist across requests through the
 * three state methods, which use matching keys. InitialLoad adds one criterion for each filter
 * that has a value, loads the schedule collection registered in SetDefaultValues, and copies each
 * schedule into the page's grid, after which OnClickOK closes the modal view.
 */
using System;
using System.Data;
using System.ComponentModel;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Data;


namespace Welririx.AssetManagement
{
    using AssetMgmt = Welririx.AssetManagement;
    using UIControls = Welririx.UI.Web.Controls;

    /// <summary>
    /// Summary description for ViewTaskManagerGroupConditionMatchingSchedulesApplet.
    /// </summary>
    public class ViewTaskManagerGroupConditionMatchingSchedulesApplet : Welririx.UI.Web.ChildVisualApplet
    {
        /// <summary>
        /// This is the key under which SetDefaultValues registers the schedule collection in
        /// CompList and under which InitialLoad fetches it back.
        /// </summary>
        private string m_GISCollection = "GroupInspectionScheduleCollection";

        protected string m_AssetGroup = string.Empty;
        /// <summary>
        /// Asset type and inspection type start at 1, and InitialLoad treats a value of 1 or less
        /// as no filter for either.
        /// </summary>
        protected int m_AssetType = 1;
        protected string m_InspectionSource = string.Empty;
        protected int m_InspectionType = 1;

        /// <summary>
        /// These hold the untranslated source and type strings as passed to InitView. They are
        /// written into every grid row in place of values read from each schedule.
        /// </summary>
        protected string m_OrigionalInspectionSource = string.Empty;
        protected string m_OrigionalInspectionType = string.Empty;

        protected string m_AssignedTo = string.Empty;
        protected string m_Responsibility = string.Empty;

        #region State Settings

        protected override string PageUrl
        {
            get { return PagePath + "/ViewTaskManagerGroupConditionMatchingSchedules.aspx"; }
        }

        /// <summary>
        /// Saves the state settings.
        /// </summary>
        protected override void SaveStateSettings()
        {
            base.SaveStateSettings();

            // Each key written here is read back in RetrieveStateSettings and cleared in
            // CleanUpStateSettings, so renaming a key means changing it in all three places.
            this.SaveStateValue("AssetGroup", this.m_AssetGroup);
            this.SaveStateValue("AssetType", this.m_AssetType);
            this.SaveStateValue("InspectionSource", this.m_InspectionSource);
            this.SaveStateValue("InspectionType", this.m_InspectionType);
            this.SaveStateValue("OrigionalInspectionSource", this.m_OrigionalInspectionSource);
            this.SaveStateValue("OrigionalInspectionType", this.m_OrigionalInspectionType);
            this.SaveStateValue("AssignedTo", this.m_AssignedTo);
            this.SaveStateValue("Responsibility", this.m_Responsibility);
        }

        /// <summary>
        /// Retrieves the state settings.
        /// </summary>
        /// <returns>Result</returns>
        protected override Result RetrieveStateSettings()
        {
            Result result = base.RetrieveStateSettings();

            // The casts expect the value types written by SaveStateSettings: strings for the text
            // filters and ints for AssetType and InspectionType.
            this.m_AssetGroup = (string)GetStateValue("AssetGroup");
            this.m_AssetType = (int)GetStateValue("AssetType");
            this.m_InspectionSource = (string)GetStateValue("InspectionSource");
            this.m_InspectionType = (int)GetStateValue("InspectionType");
            this.m_OrigionalInspectionSource = (string)GetStateValue("OrigionalInspectionSource");
            this.m_OrigionalInspectionType = (string)GetStateValue("OrigionalInspectionType");
            this.m_AssignedTo = (string)GetStateValue("AssignedTo");
            this.m_Responsibility = (string)GetStateValue("Responsibility");

            return result;
        }

        /// <summary>
        /// Cleans up state settings
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue("AssetGroup");
            this.ClearStateValue("AssetType");
            this.ClearStateValue("InspectionSource");
            this.ClearStateValue("InspectionType");
            this.ClearStateValue("OrigionalInspectionSource");
            this.ClearStateValue("OrigionalInspectionType");
            this.ClearStateValue("AssignedTo");
            this.ClearStateValue("Responsibility");
        }
        #endregion

        #region Component Set up and Default values

        /// <summary>
        /// Sets the default values.
        /// </summary>
        /// <returns>Result</returns>
        protected override Result SetDefaultValues()
        {
            Result result = base.SetDefaultValues();

            // The collection is registered only when creation succeeds. InitialLoad looks it up by
            // m_GISCollection and does nothing further when that lookup gives null.
            IGroupInspectionScheduleCollection groupInspScheds = (IGroupInspectionScheduleCollection)NewComponent("Welririx.AssetManagement.GroupInspectionScheduleCollection");
            if (groupInspScheds != null) {
                CompList.Add(groupInspScheds, m_GISCollection);
            }
            return result;
        }


        #endregion

        #region UI Methods

        /// <summary>
        /// Populates the grid with all matched Group Inspection Schedules
        /// </summary>
        /// <param name="sAssetGroup"></param>
        /// <param name="intAssetType"></param>
        /// <param name="sInspectionSource"></param>
        /// <param name="sInspectionType"></param>
        /// <param name="sAssignedTo"></param>
        /// <param name="sResponsibility"></param>
        /// <returns></returns>
        public Result InitView(string sAssetGroup, int intAssetType, string sInspectionSource, string sInspectionType, string sAssignedTo, string sResponsibility)
        {
            Result result = new Result();

            this.m_AssetGroup = sAssetGroup;
            this.m_AssetType = intAssetType;
            // The display source is mapped to its code, so "Condition" becomes "C". An
            // unrecognised string becomes empty and later adds no source criterion, while the
            // original string is kept for display.
            this.m_InspectionSource = InspectionSource(sInspectionSource);
            this.m_OrigionalInspectionSource = sInspectionSource;
            this.m_OrigionalInspectionType = sInspectionType;
            this.m_AssignedTo = sAssignedTo;
            this.m_Responsibility = sResponsibility;

            // The moniker depends on both asset type and source. If it is null, neither the window
            // nor a message box is opened and the fresh result is returned.
            string moniker = BaseClassUtil.GetAssetInspectionTypeTableMoniker(intAssetType, sInspectionSource);
            if (moniker != null)
            {
                Welririx.Core.Business.IComponent inspectiontypetable = NewComponent(moniker, CurrentUser);
                inspectiontypetable.SetProperty("InspectionType", sInspectionType);
                // The table is loaded by inspection type name to get its numeric key, which is the
                // value the schedule filter compares against.
                result += inspectiontypetable.LoadByID();     //load for the inspectiontype key value
                // A failed load, or one that finds no data, shows a message instead of opening the
                // window. The load's result is returned to the caller either way.
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    this.m_InspectionType = inspectiontypetable.GetProperty("InspectionTypeKey").CastToInt();
                    OpenWindow(this.PageUrl, 600, 436);
                }
                else
                {
                    OpenMessageBox("The asset type selected does not have this inspection type");
                }
            }

            return result;
        }


        /// <summary>
        /// Loads the configured values for the applet.
        /// </summary>
        /// <returns>Result success</returns>
        protected override Result InitialLoad()
        {
            Result result = base.InitialLoad();

            // This schedule object is used only to resolve the asset group ID to its GroupKey. The
            // group is loaded even when the ID is empty, but the key is used only when an ID was
            // given.
            IGroupInspectionSchedule groupInspSched = (IGroupInspectionSchedule)NewComponent("Welririx.AssetManagement.GroupInspectionSchedule");
            IGroupInspectionScheduleCollection groupInspScheds = (IGroupInspectionScheduleCollection)CompList.GetByID(this.m_GISCollection);
            if (groupInspScheds != null && groupInspSched != null)
            {
                groupInspSched.AssetGroup.AssetGroupID = this.m_AssetGroup;
                groupInspSched.AssetGroup.Load();
                int groupKey = groupInspSched.AssetGroup.GroupKey;

                // Criteria are added only for fields that carry a value, so with every field empty
                // or at 1 the collection loads with no criteria. For example, group "", asset type
                // 5, source "S", type key 1 and no inspector or responsibility give two criteria:
                // asset type equals 5 and source equals "S".
                DBOperativeCollection keys = new DBOperativeCollection();
                // in case user does not select any asset group, don't add criteria for asset group
                if (this.m_AssetGroup != "") { keys.Add(new IDOperativeByCommonID("AssetManagement", "GroupInspectionSchedule.AssetGroup", ComparisonOperator.Equal, groupKey)); }

                // in case user does not select any asset type, don't add criteria for asset type
                if (this.m_AssetType > 1) {
                     keys.Add(new IDOperativeByCommonID("AssetManagement", "GroupInspectionSchedule.AssetType", ComparisonOperator.Equal, this.m_AssetType));
                }

                // in case user does not select any inspection source, don't add criteria for inspection source
                if (this.m_InspectionSource != "") { keys.Add(new IDOperativeByCommonID("AssetManagement", "GroupInspectionSchedule.InspectionSource", ComparisonOperator.Equal, this.m_InspectionSource)); }

                // in case user does not select any inspection type, don't add criteria for inspection type
                if (this.m_InspectionType > 1) {
                    keys.Add(new IDOperativeByCommonID("AssetManagement", "GroupInspectionSchedule.InspectionType", ComparisonOperator.Equal, this.m_InspectionType));
                }

                // in case user does not select any inspector, don't add criteria for inspector
                if (this.m_AssignedTo != "") { keys.Add(new IDOperativeByCommonID("AssetManagement", "GroupInspectionSchedule.AssignedTo.EmployeeID", ComparisonOperator.Equal, this.m_AssignedTo)); }

                // in case user does not select any responsibility, don't add criteria for responsibility
                if (this.m_Responsibility != "") {
                    keys.Add(new IDOperativeByCommonID("AssetManagement", "GroupInspectionSchedule.Responsibility.Code", ComparisonOperator.Equal, this.m_Responsibility));
                }

                // The load's result replaces the one from base.InitialLoad and is what this method
                // returns.
                result = groupInspScheds.Load(keys);

                // Row values are added by position in this column order, so the order here and in
                // the Rows.Add call below must stay in step.
                System.Data.DataTable gridInfo = new System.Data.DataTable();
                gridInfo.Columns.Add("gcScheduleNumber", System.Type.GetType("System.Int32"));
                gridInfo.Columns.Add("gcAssetGroup", System.Type.GetType("System.String"));
                gridInfo.Columns.Add("gcAssetType", System.Type.GetType("System.String"));	
                gridInfo.Columns.Add("gcInspectionSource", System.Type.GetType("System.String"));
                gridInfo.Columns.Add("gcInspectionType", System.Type.GetType("System.String"));
                
                // When nothing matches, the grid receives no data at all, not even the empty
                // table.
                if (result.IsSuccess && !result.IsNoDataFound)
                {

                    foreach (IGroupInspectionSchedule groupInspectionSchedule in groupInspScheds)
                    {
                        gridInfo.Rows.Add(
                            groupInspectionSchedule.GroupInspectionScheduleKey,
                            groupInspectionSchedule.AssetGroup.AssetGroupID,
                            groupInspectionSchedule.AssetType.Description,
                            this.m_OrigionalInspectionSource,
                            this.m_OrigionalInspectionType);
                    }

                    // The cast relies on the page being
                    // ViewTaskManagerGroupConditionMatchingSchedules, which exposes Grid1 as
                    // woGrid.
                    UIControls.Grid woGrid = (this.Page as ViewTaskManagerGroupConditionMatchingSchedules).woGrid;
                    woGrid.AddData(gridInfo);
                }
            }

            return result;
        }

        #endregion

        #region Applet Events
        /// <summary>
        /// This applet event closes the window.
        /// </summary>
        /// <returns>Result success</returns>
        public Result OnClickOK()
        {
            return CloseModalView(true);
        }

        #endregion

        #region Hardcoded Conversion

        //These conversions hardcode from displayed String to the internally used Strings. 
        private String InspectionSource(String str)
        {
            // Maps the four display names to single-letter codes. Any other input, including null,
            // matches no case and returns an empty string.
            String retStr = "";
            switch (str)
            {
                case "Service":
                    retStr = "S";
                    break;
                case "Condition":
                    retStr = "C";
                    break;
                case "Component":
                    retStr = "P";
                    break;
                case "Feature":
                    retStr = "F";
                    break;
            }

            return retStr;
        }
        #endregion
  }
}
