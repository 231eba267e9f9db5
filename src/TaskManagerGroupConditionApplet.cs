/*
 * Lets a user set up a task that creates group inspection schedules, and shows the existing
 * schedules that match it. The settings are held in a GroupInspectionScheduleConfig that moves
 * between several places: an XML string (TaskConfig), page state under "ConfigData", a group
 * inspection schedule component in CompList, and the page controls. SetDefaultValues registers the
 * component, an InitViewEx overload loads the XML, InitialLoad copies the config into the form,
 * and OnValidate copies the form back. ViewMatchingSchedules hands the chosen criteria to a child
 * applet. The second class turns those criteria into a filtered schedule query and fills a grid in
 * a popup window with the results.
 */
using Welririx.Common;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Applets;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System;
using System.Data;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using Welririx.AssetManagement.Users;
using Welririx.Common.Business;
using Welririx.Core.Security.Users;
using Welririx.Core.Batch;
using Welririx.Core.Batch.Configuration;
using Welririx.Core.Batch.Service;
using Welririx.Core.Batch.Service.Data;
using Welririx.Core.Data.Generic;
using Welririx.Core.Business;
using Welririx.Core.Common.Search.Relationship;
using Welririx.Core.Common.Search.Relationship.Data.SearchRelation;
using Welririx.Core.Common.Search.Relationship.Data.SearchStorageObject;
using Welririx.Core.Common.Search.Framework. Data.SearchStorageObject;

namespace Welririx.AssetManagement
{
    /// <summary>
    /// The TaskManagerGroupCondition Applet is used to create Group Inspection Schedules
    /// from information enterd on the TaskConfig page and the Create Group Inspectin Schedules page.
    /// </summary>

    public class TaskManagerGroupConditionApplet : Welririx.UI.Web.ContainedVisualApplet, 
                                                   Welririx.Core.BatchProcessing.ITaskApplet
    {
        /// <summary>
        /// CompList ID under which SetDefaultValues registers the group inspection schedule
        /// component. OnInspectionTypePopup, SetFieldValues and GetFieldValues fetch the component
        /// by this ID and use it without a null check, so they expect SetDefaultValues to have run
        /// first.
        /// </summary>
        private const string m_GroupInspSched = "GroupInspSched";

        /// <summary>
        /// Holds the UniqueID of the calling container control, or the id passed to the string
        /// overloads of InitViewEx.
        /// </summary>
        private string m_strCallersUCCID;

        /// <summary>
        /// Starts as an empty config, so SetDefaultValues has something to put into state. Most
        /// methods later replace it with the "ConfigData" state value before using it.
        /// </summary>
        private GroupInspectionScheduleConfig m_TaskConfig
            = new GroupInspectionScheduleConfig();

        private string m_TaskConfigPageName = "TaskManagerGroupCondition.ascx";

        /// <summary>
        /// Result code that OnValidate returns when page-control validation fails.
        /// </summary>
        private long INVALID_DATA = 101;
        /// <summary>
        /// Constructor
        /// </summary>
        public TaskManagerGroupConditionApplet() : base()
        {

        }

        /// <summary>
        /// Joins the base page path and TaskConfigPageName. For example, a PagePath of "/am" gives
        /// "/am/TaskManagerGroupCondition.ascx".
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                return base.PagePath + "/" + TaskConfigPageName;
            }
        }

        public string TaskConfigPageName
        {
            get
            {
                return m_TaskConfigPageName;
            }
        }

        /// <summary>
        /// The task settings as XML, used to pass them around as a string. The getter serializes
        /// the config held in "ConfigData" state, not the field as it stands, and returns an empty
        /// string when state holds no config.
        /// </summary>
        public string TaskConfig
        {
            get
            {
                XmlSerializer serializer
                    = new XmlSerializer(typeof(GroupInspectionScheduleConfig));

                StringBuilder sb = new StringBuilder();
                StringWriter sw = new StringWriter(sb);

                // The field is overwritten here, so after any read of TaskConfig it matches page
                // state, and it becomes null when state holds nothing.
                m_TaskConfig = (GroupInspectionScheduleConfig)GetStateValue("ConfigData");
                if (m_TaskConfig != null)
                {
                    serializer.Serialize(sw, m_TaskConfig);
                }

                return sb.ToString();
            }
            // An empty string keeps the current config; any other string is deserialized into a
            // new config. In both cases the result is written to "ConfigData". The value must not
            // be null, because its Length is read first.
            set
            {
                XmlSerializer serializer =
                    new XmlSerializer(typeof(GroupInspectionScheduleConfig));

                StringReader stringReader = null;
                if (value.Length > 0)
                {
                    stringReader = new StringReader(value);
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // Prohibiting DTD processing makes a document that contains a DTD raise an
                    // exception. Setting a null resolver means no external resources are fetched
                    // while parsing.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    m_TaskConfig = (GroupInspectionScheduleConfig)serializer.Deserialize(XmlReader.Create(stringReader, settings));
                }

                this.SaveStateValue("ConfigData", m_TaskConfig);
            }
        }
        /// <summary>
        /// Clean up state settings for Group Inspection Schedules.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Removes the two keys this applet writes, in addition to whatever the base class
            // clears.
            base.CleanUpStateSettings();
            this.ClearStateValue("ConfigData");
            this.ClearStateValue("InspectionSource");
        }
        /// <summary>
        /// SetDefaultValues for Group Inspection Schedules.
        /// </summary>
        /// <returns>Returns Result Object</returns>
        protected override Result SetDefaultValues()
        {
            // Saves the current config to state, then creates and registers the schedule
            // component. If NewComponent yields null, nothing is registered and later lookups by
            // m_GroupInspSched find nothing.
            Result ret = base.SetDefaultValues();
            if (m_TaskConfig != null)
            {
                this.SaveStateValue("ConfigData", m_TaskConfig);

                IGroupInspectionSchedule gis = (IGroupInspectionSchedule)
                    NewComponent("Welririx.AssetManagement.GroupInspectionSchedule");

                if (gis != null)
                {
                    CompList.Add(gis, m_GroupInspSched);
                }
            }
            return ret;
        }
        /// <summary>
        /// Init View for Group Inspection Schedules.
        /// </summary>
        /// <param name="key">The Key of the Group Inspection Schedule</param>
        /// <param name="ucc">UserControlContainer object</param>
        /// <returns>Returns Result Object</returns>
        public override Result InitViewEx(object key, UI.Web.Controls.UserControlContainer ucc)
        {
            Result res = Result.Success;

            res = base.InitViewEx(key, ucc);

            // Recorded after base init, whatever its result.
            m_strCallersUCCID = ((System.Web.UI.Control)ucc).UniqueID;

            // The config is loaded only when base init succeeds and the key is a non-empty string,
            // which is then treated as config XML.
            if (res.IsSuccess && key != null && key is string && key.ToString().Length > 0)
            {
                TaskConfig = (string)key;                
            }

            return res;
        }

        public override Result InitViewEx(object key, UI.Web.Controls.UserControlContainer ucc, string sInspectionSource)
        {
            // Stored before base init, so the source is in state even when the key is not a config
            // string.
            SaveStateValue("InspectionSource", sInspectionSource);
            Result res = Result.Success;

            res = base.InitViewEx(key, ucc);

            m_strCallersUCCID = ((System.Web.UI.Control)ucc).UniqueID;

            if (res.IsSuccess && key != null && key is string && key.ToString().Length > 0)
            {
                TaskConfig = (string)key;               
                if (sInspectionSource != "" || sInspectionSource != null) 
                {
                    SaveStateValue("InspectionSource", sInspectionSource);
                }
            }

            return res;
        }

        /// <summary>
        /// Init View for Group Inspection Schedules.
        /// </summary>
        /// <param name="key">The Key of the Group Inspection Schedule</param>
        /// <param name="id">Controles ID</param>
        /// <param name="sConfig">String Configuration</param>
        /// <returns>Returns Result Object</returns>
        public Result InitViewEx(object key, string id, string sConfig)
        {
            Result res = Result.Success;

            // Unlike the container overloads, this one loads the config before calling
            // base.InitViewEx. It records id only when sConfig is not null; a null sConfig leaves
            // the config and caller ID as they were, while an empty one records id and re-saves
            // the current config.
            if (sConfig != null)
            {
                m_strCallersUCCID = id;
                if (res.IsSuccess && sConfig != null)
                {
                    TaskConfig = sConfig;
                }
            }
            if (res.IsSuccess)
            {
                res = res + base.InitViewEx(key, id);
            }

            return res;
        }

        public Result InitViewEx(object key, string id, string sConfig, string sInspectionSource)
        {
            // Once TaskConfig has replaced the config, this source is copied into it, overriding
            // the source in the XML. A null or empty source keeps the XML's value.
            SaveStateValue("InspectionSource", sInspectionSource);
            Result res = Result.Success;

            if (sConfig != null)
            {
                m_strCallersUCCID = id;
                if (res.IsSuccess && sConfig != null)
                {
                    TaskConfig = sConfig;
                    if (sInspectionSource != "" && sInspectionSource != null)
                    {
                        // At this point state holds the sInspectionSource that was saved at the
                        // start of the method.
                        m_TaskConfig.InspectionSource = (string)GetStateValue("InspectionSource");
                    }
                }
            }
            if (res.IsSuccess)
            {
                res = res + base.InitViewEx(key, id);
            }

            return res;
        }

        /// <summary>
        /// taskKey is not used; the call behaves exactly like the three-argument overload.
        /// </summary>
        public Result InitViewEx(object p_Key, string p_Id, string p_sConfig, int taskKey)
        {
            return InitViewEx(p_Key, p_Id, p_sConfig);
        }

        protected override Result InitialLoad()
        {
            Result res = Result.Success;

            // Looked up by ID. When the control is not found, the list is skipped but the field
            // values are still set.
            DropDownBox ddbAssetType = (DropDownBox)this.FindControl("ddbAssetType");
            if (ddbAssetType != null)
            {
                IAssetList al = ServerApplication.Resolve<IAssetList>();
                al.ListId = "AllAssets";

                IAssetTypeCollection atc = al.CreateAssetTypeList();
                IEnumerable<IAssetType> sortedAssetTypeCol = atc.PurchasedAssetTypes;

                // Each purchased asset type of the "AllAssets" list becomes one item, showing its
                // full display name with its numeric asset type as the value.
                foreach (IAssetType assetType in sortedAssetTypeCol)
                {
                    DropDownItem item =
                        new DropDownItem(assetType.FullDisplayName,
                                         assetType.AssetType.ToString(),
                                         "");

                    ddbAssetType.AddItem(item);
                }
            }

            // SetFieldValues rereads the config from state, so this check on the field only
            // decides whether to try.
            if (m_TaskConfig != null)
            {
                res = SetFieldValues();
                if (!res.IsSuccess)
                    return res;
            }

            return res;
        }

        public Result OnInspectionTypePopup()
        {
            Result res = Result.Success;

            // The asset type comes from the registered component and the source from the
            // ebInspectionSource control; together they choose the inspection type table.
            IGroupInspectionSchedule groupInspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);
            int intAssetType = groupInspSched.AssetType.AssetType;        
            string strInspSource = (string) GetControlValue(GetDecoratedName("ebInspectionSource"));
            string tableMoniker = BaseClassUtil.GetAssetInspectionTypeTableMoniker(intAssetType, strInspSource);


            if (tableMoniker != "" && tableMoniker != null)
            {
                // The search relation is the last dotted segment plus ".InspectionType". For
                // example, "X.Y.Z" gives "Z.InspectionType". With no dot, LastIndexOf returns -1
                // and the whole moniker is used.
                int index = tableMoniker.LastIndexOf(".");
                String sRelation = tableMoniker.Substring(index + 1) + ".InspectionType";
                this.SystemPopupSearch(tableMoniker, sRelation);                
            }
            else
            {
                // For a null or empty moniker the user gets a message, and the method still
                // returns Success.
                OpenMessageBox("The asset is not avalable for this inspection source: " + strInspSource + ".");                
            } 

            return res;
        }
        public override Result OnValidate()
        {
            Result res = Result.Success;

            // On success, GetFieldValues copies the form into the config. On failure, the method
            // returns code 101 at debug severity with an empty message, and the config is left
            // unchanged.
            if (ValidatePageControls())
            {
                res = GetFieldValues();
            }
            else
            {
                res = new Result(INVALID_DATA, ResultSeverity.debug, "");
            }
            return res;
        }

        private Result SetFieldValues()
        {
            Result res = Result.Success;

            // Works from the state copy, not the field. When state holds no config, no values are
            // set and Success is returned.
            m_TaskConfig = (GroupInspectionScheduleConfig)GetStateValue("ConfigData");

            if (m_TaskConfig != null)
            {
                IGroupInspectionSchedule groupInspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);

                // Asset group, asset type, assignee and responsibility go through the component.
                // Source, inspection type and days in advance go straight into controls.
                groupInspSched.AssetGroup.AssetGroupID = m_TaskConfig.AssetGroupID;
                groupInspSched.AssetType.AssetType = m_TaskConfig.AssetType;                
                SetControlValue(GetDecoratedName("ebInspectionSource"), m_TaskConfig.InspectionSource);
                SetControlValue(GetDecoratedName("ebInspType"), m_TaskConfig.InspectionType);                
                groupInspSched.AssignedTo.EmployeeID = m_TaskConfig.AssignTo;
                groupInspSched.Responsibility.Code = m_TaskConfig.Responsibility;
                SetControlValue(GetDecoratedName("ebDaysInAdvance"), m_TaskConfig.DaysInAdvance);
            }

            return res;
        }

        private Result GetFieldValues()
        {
            Result res = Result.Success;

            m_TaskConfig = (GroupInspectionScheduleConfig)GetStateValue("ConfigData");

            if (m_TaskConfig != null)
            {
                // Controls are checked again here because ViewMatchingSchedules calls this method
                // directly, not through OnValidate.
                if (ValidatePageControls())
                {

                    res = base.ValidateChildApplets();
                    // The config is updated only when child-applet validation succeeds with
                    // Information severity. Any other outcome returns that result and leaves state
                    // unchanged.
                    if (res.IsSuccess && res.Severity == ResultSeverity.Information)
                    {
                        IGroupInspectionSchedule groupInspSched = (IGroupInspectionSchedule)
                            CompList.GetByID(m_GroupInspSched);

                        m_TaskConfig.AssetGroupID 
                            = groupInspSched.AssetGroup.AssetGroupID; 
                        m_TaskConfig.AssetType 
                            = groupInspSched.AssetType.AssetType; 
                        m_TaskConfig.InspectionSource = (string) GetControlValue(GetDecoratedName("ebInspectionSource"));
                        m_TaskConfig.InspectionType 
                            = (string)GetControlValue(GetDecoratedName("ebInspType"));
                        m_TaskConfig.AssignTo 
                            = (string)GetControlValue(GetDecoratedName("ebAssignTo"));
                        m_TaskConfig.Responsibility 
                            = (string)GetControlValue(GetDecoratedName("ebResponsibility"));
                        // The cast expects the control to return a boxed int.
                        m_TaskConfig.DaysInAdvance 
                            = (int)GetControlValue(GetDecoratedName("ebDaysInAdvance"));

                        // Written back so that later reads of TaskConfig and later postbacks see
                        // the form values.
                        this.SaveStateValue("ConfigData", m_TaskConfig);
                    }
                }
            }
            return res;
        }

        public Result ViewMatchingSchedules()
        {
            Result res = Result.Success;
            
            //Validate as this could be clicked before the other validation events.
            res = GetFieldValues();

            if (res.IsSuccess)
            {
                //Validate that Asset_Group, Asset_Type and Inspection Type are not null
                //Create new applet with collection containing schedules that match these parameters.
                if (m_TaskConfig.AssetType > 1 && (m_TaskConfig.AssetGroupID != "") 
                    && (m_TaskConfig.InspectionType != ""))
                {
                    // Criteria go to the child applet in this order: asset group, asset type,
                    // source, inspection type, assignee, responsibility. The child's result is
                    // combined with res.
                    res = res + CallChildApplet(
                        "Welririx.AssetManagement.ViewTaskManagerGroupConditionMatchingSchedulesApplet", 
                        null, 
                        new object[]{m_TaskConfig.AssetGroupID, 
                                     m_TaskConfig.AssetType,
                                     m_TaskConfig.InspectionSource,
                                     m_TaskConfig.InspectionType,
                                     m_TaskConfig.AssignTo,
                                     m_TaskConfig.Responsibility});
                }
                else
                {
                    // Reached when the asset type is 1 or less, or when the group or inspection
                    // type is empty. For example, AssetType 1 lands here even with the group and
                    // type filled in. res stays the GetFieldValues result.
                    OpenMessageBox("Select asset group, asset type, and inspection type.");
                }
            }
            return res;  
        }   
    }

    /// <summary>
    /// Creates a  window after a group schedule creation that 
    /// shows all schedules matching the asset_group, assettype, inspection type.
    /// This is a child applet.
    /// </summary>

    public class ViewTaskManagerConditionMatchingSchedulesApplet : Welririx.UI.Web.ChildVisualApplet
    {
        /// <summary>
        /// CompList ID of the schedule collection that SetDefaultValues registers and InitialLoad
        /// queries.
        /// </summary>
        private string m_ISCollection = "InspectionScheduleCollection";
        /// <summary>
        /// Numeric criteria default to 1, and InitialLoad filters on them only when they are
        /// greater than 1, so 1 means no filter. String criteria filter only when non-empty.
        /// </summary>
        protected int m_Asset = 1;
        protected int m_AssetType = 1;
        protected string m_InspectionSource = string.Empty;
        protected int m_InspectionType = 1;
        /// <summary>
        /// Text as the user entered it, shown in the grid rather than the source code or inspection
        /// type key.
        /// </summary>
        protected String m_OrigionalInspectionType = string.Empty;
        protected String m_OrigionalInspectionSource = string.Empty;
        protected String m_AssignedTo = string.Empty;
        protected String m_Responsibility = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public ViewTaskManagerConditionMatchingSchedulesApplet() 
            : base()
        {

        }

        /// <summary>
        /// Page URL of the matching schedules view.
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                return base.PagePath + "/" + "ViewTaskManagerConditionMatchingSchedules.aspx";
            }
        }

        /// <summary>
        /// Save state settings for Task Manager Condition Matching Schedules.
        /// </summary>
        protected override void SaveStateSettings()
        {
            // Each criterion has its own key. RetrieveStateSettings reads the same keys and
            // CleanUpStateSettings clears them, so adding a criterion means changing all three
            // methods.
            base.SaveStateSettings();
            SaveStateValue("Asset", m_Asset);
            SaveStateValue("AssetType", m_AssetType);
            SaveStateValue("InspectionSource", m_InspectionSource);
            SaveStateValue("InspectionType", m_InspectionType);
            SaveStateValue("OrigionalInspectionType", m_OrigionalInspectionType);
            SaveStateValue("OrigionalInspectionSource", m_OrigionalInspectionSource);
            SaveStateValue("AssignedTo", m_AssignedTo);
            SaveStateValue("Responsibility", m_Responsibility);
        }
        /// <summary>
        /// Retrieve the state settings.
        /// </summary>
        /// <returns>Returns Result Object</returns>
        protected override Result RetrieveStateSettings()
        {
            Result ret = base.RetrieveStateSettings();
            // The unboxing casts expect the int values that SaveStateSettings stored.
            m_Asset = (int)GetStateValue("Asset");
            m_AssetType = (int)GetStateValue("AssetType");
            m_InspectionSource = (string)GetStateValue("InspectionSource");
            m_InspectionType = (int)GetStateValue("InspectionType");
            m_OrigionalInspectionType = (string)GetStateValue("OrigionalInspectionType");
            m_OrigionalInspectionSource = (string)GetStateValue("OrigionalInspectionSource");
            m_AssignedTo = (string)GetStateValue("AssignedTo");
            m_Responsibility = (string)GetStateValue("Responsibility");

            return ret;
        }
        /// <summary>
        /// Clean up the state setting for Task Manager Condition Matching Schedules.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue("Asset");
            ClearStateValue("AssetType");
            ClearStateValue("InspectionSource");
            ClearStateValue("InspectionType");
            ClearStateValue("OrigionalInspectionType");
            ClearStateValue("OrigionalInspectionSource");
            ClearStateValue("AssignedTo");
            ClearStateValue("Responsibility");
        }
        /// <summary>
        /// Set the Default Values
        /// </summary>
        /// <returns>Returns Result Object</returns>
        protected override Result SetDefaultValues()
        {
            // Registers an empty collection for InitialLoad to fill. If creation yields null,
            // InitialLoad finds no collection and loads nothing.
            Result ret = base.SetDefaultValues();
            IInspectionScheduleCollection inspScheds = (IInspectionScheduleCollection)
                        NewComponent("Welririx.AssetManagement.InspectionScheduleCollection");

            if (inspScheds != null)
            {
                CompList.Add(inspScheds, m_ISCollection);
            }
            return ret;
            
        }

        /// <summary>
        /// Init View for view matching schedules for schedules to be created.
        /// </summary>
        /// <param name="intAsset">Asset ID</param>
        /// <param name="intAssetType">Asset Type</param>
        /// <param name="sInspectionSource">Inspection Source</param>
        /// <param name="sInspectionType">Inspection Type</param>
        /// <param name="sAssignedTo">Assigned To</param>
        /// <param name="sResponsibility">Responsibility</param>
        /// <returns></returns>
        public Result InitView(int intAsset, int intAssetType, string sInspectionSource, string sInspectionType,
            string sAssignedTo, string sResponsibility)
        {
            Result ret = Result.Success;
       
            m_Asset = intAsset;
            m_AssetType = intAssetType;
            // The source name is converted to its code for the query filter, while the original
            // source and type text are kept for display.
            m_InspectionSource = InspectionSource(sInspectionSource);
            m_OrigionalInspectionType = sInspectionType;
            m_OrigionalInspectionSource = sInspectionSource;
            m_AssignedTo = sAssignedTo;
            m_Responsibility = sResponsibility;


           // A null or empty moniker skips the lookup and no window opens, and no message box is
           // shown either.
           string tableMoniker = BaseClassUtil.GetAssetInspectionTypeTableMoniker(intAssetType, sInspectionSource);
            if (tableMoniker != "" && tableMoniker != null)
            {
                // The inspection type component is loaded by name to find its numeric key, which
                // replaces the default m_InspectionType.
                IComponent comp = NewComponent(tableMoniker, CurrentUser);
                comp.SetProperty("InspectionType", sInspectionType);            
                ret = ret + comp.LoadByID();
                if (ret.IsSuccess && !ret.IsNoDataFound)
                {
                    int inspectionTypeKey = Converter.CastToInt(comp.GetProperty("InspectionTypeKey"));
                    m_InspectionType = inspectionTypeKey;                

                    // The 600 by 436 window opens only when the inspection type is found.
                    OpenWindow(this.PageUrl, 600, 436);
                }
                else
                {
                    // Shown when loading fails or finds no data; ret carries the load result.
                    OpenMessageBox("The asset type selected does not have this inspection type");  
                }
            }
            return ret;
        }

        /// <summary>
        /// Initial Load for Task Manager Condition Matching Schedule
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            Result ret = base.InitialLoad();

            // inspSched is only checked for successful creation; the query itself runs on the
            // collection.
            IInspectionSchedule inspSched = (IInspectionSchedule)NewComponent
                        ("Welririx.AssetManagement.InspectionSchedule");

            IInspectionScheduleCollection inspScheds = (IInspectionScheduleCollection)CompList.GetByID(m_ISCollection);

            if (inspScheds != null && inspSched != null)
            {
                DBOperativeCollection filter = new DBOperativeCollection();

                // Each filter is added only when its criterion is set. For example, m_AssetType 1
                // adds no asset type filter, while 5 adds InspectionSchedule.Asset.AssetType equal
                // to 5.
                if (m_Asset > 1)
                {
                    filter.Add(new IDOperativeByCommonID(
                          "AssetManagement",
                          "InspectionSchedule.Asset",
                          ComparisonOperator.EqualTo,
                          m_Asset));
                }

                if (m_AssetType > 1)
                {
                    filter.Add(new IDOperativeByCommonID(
                          "AssetManagement",
                          "InspectionSchedule.Asset.AssetType",
                          ComparisonOperator.EqualTo,
                          m_AssetType));
                }

                // m_InspectionSource is empty when the source name is not one of the four that
                // InspectionSource maps, and then no source filter is added.
                if (m_InspectionSource != "")
                {
                    filter.Add(new IDOperativeByCommonID(
                          "AssetManagement",
                          "InspectionSchedule.InspectionSource",
                          ComparisonOperator.EqualTo,
                          m_InspectionSource));
                }

                if (m_InspectionType > 1)
                {
                    filter.Add(new IDOperativeByCommonID(
                          "AssetManagement",
                          "InspectionSchedule.InspectionType",
                          ComparisonOperator.EqualTo,
                          m_InspectionType));
                }

                if (m_AssignedTo != "")
                {
                    filter.Add(new IDOperativeByCommonID(
                          "AssetManagement",
                          "InspectionSchedule.AssignedTo.EmployeeID",
                          ComparisonOperator.EqualTo,
                          m_AssignedTo));
                }
                if (m_Responsibility != "")
                {
                    filter.Add(new IDOperativeByCommonID(
                          "AssetManagement",
                          "InspectionSchedule.Responsibility.Code",
                          ComparisonOperator.EqualTo,
                          m_Responsibility));
                }

                ret = inspScheds.Load(filter);

                // The column names match the grid column IDs on
                // ViewTaskManagerConditionMatchingSchedules (gcScheduleNumber, gcAssetID,
                // gcInspectionSource, gcInspectionType).
                DataTable dt = new DataTable();
                dt.Columns.Add("gcScheduleNumber", typeof(int));
                dt.Columns.Add("gcAssetID", typeof(string));
                dt.Columns.Add("gcInspectionSource", typeof(string));
                dt.Columns.Add("gcInspectionType", typeof(string));

                if (ret.IsSuccess && !ret.IsNoDataFound)
                {
                    foreach (IInspectionSchedule inspSh in inspScheds)
                    {
                        // Each row holds the schedule key and asset ID. The source and type text
                        // is the same on every row because every matched schedule shares those
                        // criteria.
                        dt.Rows.Add(inspSh.InspectionScheduleKey,
                                                     inspSh.Asset.ID,
                                                     m_OrigionalInspectionSource,
                                                     m_OrigionalInspectionType);
                    }               
                        // The grid is filled only when the load returned data. The hosting page
                        // must be ViewTaskManagerConditionMatchingSchedules, whose woGrid exposes
                        // Grid1.
                        Grid gd = (this.Page as ViewTaskManagerConditionMatchingSchedules).woGrid;                    
                        gd.AddData(dt);                  
                }               
                   
            }
            return ret;
        }

        /// <summary>
        /// Close modal view when user clicks OK.
        /// </summary>
        /// <returns></returns>
        public Result OnClickOK()
        {            
            // Closes the modal view, passing true.
            return CloseModalView(true);
        }


        /// <summary>
        /// Get the Inspection Source Code
        /// </summary>
        /// <param name="str">Inspection Source</param>
        /// <returns>Returns the Inspection Source Code</returns>
        private String InspectionSource(String str)
        {
            // Maps the four known names to one-letter codes; for example, "Component" gives "P".
            // Any other value, including null, gives "", which adds no source filter.
            String insSource = "";
            
            switch (str)
            {
                case "Service": insSource = "S";  
                    break;
                case "Condition": insSource = "C";  
                    break;
                case "Component": insSource = "P"; 
                    break;
                case "Feature": insSource = "F";  
                    break;
            }
            return insSource;
        }
     }
}
