using System;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.IO;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core.Data;
using Welririx.Core.BatchProcessing;
using Welririx.Core.WorkflowServices;

namespace Welririx.AssetManagement
{
    //Class: TaskManagerConditionApplet
    //Description: 
    // This Applet is the applet upon which the viewer dynamically loads.
    // In this example, this is the ContainedVisualApplet.  The idea is to show the
    // applet UI containing the UIControls that represent a search criteria that the
    // end user can use to define what searchable condition.  For example in the case of
    // a Property 360 criteria, we may want the end user to indicate an applet containing
    // search criteria for the Account, or Address, other applets, or controls.

    //  Task Configuration is done using an XML Serialization.  In this case we can have alternative (alot!)
    //   granular config info for the search criteria.
    //
    public class TaskManagerConditionApplet :
            ContainedVisualApplet, ITaskApplet
    {
        /// <summary>
        /// This is the key under which the inspection schedule component is registered in CompList
        /// and later looked up.
        /// </summary>
        private const string m_InspSched = "InspSched";
        private string m_strCallersUCCID;

        //The specific configuration data object.
        private InspectionScheduleConfig m_TaskConfig = new InspectionScheduleConfig();
        private string m_TaskConfigPageName = "TaskManagerCondition.ascx";
        /// <summary>
        /// This result code is returned by OnValidate when the page controls fail validation.
        /// </summary>
        private long INVALID_DATA = 101L;
        public TaskManagerConditionApplet() { }
        #region Overrides - ContainedVisualApplet implementation
        /// <summary>
        /// Override required for ContainedVisualApplet.  Used to define the URL required to
        /// represent this applet's UI.
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                return PagePath + "/" + TaskConfigPageName;
            }
        }
        /// <summary>
        /// TaskConfigPageName - define the URL in string format.
        /// </summary>
        public string TaskConfigPageName
        {
            get
            {
                return m_TaskConfigPageName;
            }
        }

        #endregion

        #region Task Config Changes

        /// <summary>
        /// This Method Gets and Sets the searchcondition to a XML String
        /// </summary>
        public string TaskConfig
        {
            get
            {
                XmlSerializer x = new XmlSerializer(typeof(InspectionScheduleConfig));
                StringBuilder sb = new StringBuilder();
                StringWriter sw = new StringWriter(sb);

                // This reads from state, not from the field. With nothing saved in state the
                // result is an empty string.
                m_TaskConfig = (InspectionScheduleConfig)GetStateValue("ConfigData");
                if (m_TaskConfig != null)
                    x.Serialize(sw, m_TaskConfig);

                return sb.ToString();
            }
            set
            {
                XmlSerializer x = new XmlSerializer(typeof(InspectionScheduleConfig));
                StringReader sr = null;
                // An empty string skips deserialization and saves the current field value. This
                // also means the setter requires a non-null value.
                if (value.Length > 0)
                {
                    sr = new StringReader(value);
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // Prohibiting DTDs and clearing the resolver keeps the stored XML from pulling
                    // in external entities or files.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    using (XmlReader xr = XmlReader.Create(sr, settings))
                        m_TaskConfig = (InspectionScheduleConfig)x.Deserialize(xr);
                }
                SaveStateValue("ConfigData", m_TaskConfig);
            }
        }

        /// <summary>
        /// Overrides the Cleanup Settings.  See this applet and the base
        /// applet for the meaning of cleaning up.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // "InspectionSource" is saved by the InitViewEx overloads, so it is cleared here along
            // with the configuration.
            ClearStateValue("ConfigData");
            ClearStateValue("InspectionSource");
        }

        /// <summary>
        /// Helps to set the default values of the UI if the m_SearchCondition is set
        /// to the config settings from the db (via Task Definition).  See the <code>ApplyTask</code>
        /// method of the task.
        /// </summary>
        /// <returns></returns>
        protected override Result SetDefaultValues()
        {
            Result result = base.SetDefaultValues();
            
            if (m_TaskConfig != null)
            {
                //save the value to ensure no deserialize message loop.
                SaveStateValue("ConfigData", m_TaskConfig);

                IInspectionSchedule _InspSched = (IInspectionSchedule)NewComponent("Welririx.AssetManagement.InspectionSchedule");
                if (_InspSched != null)
                    base.CompList.Add(_InspSched, m_InspSched);
            }

            return result;
        }

        /// <summary>
        /// Special Added Method.  This inits the viewer passing in the UCC, but also the
        /// key that dictates what BackgroundTask this config will represent.  We can read
        /// the database item for this task - and then load the TaskConfig with the XML string..
        /// AT this point our init.config UI will exist.
        /// </summary>
        /// <param name="p_Key"></param>
        /// <param name="p_Id"></param>
        /// <returns></returns>
        public override Result InitViewEx(object key, UserControlContainer ucc)
        {
            Result result = Result.Success;
            result = base.InitViewEx(key, ucc);
            m_strCallersUCCID = ucc.UniqueID;

            // Only a non-empty string key is treated as configuration XML. Any other key leaves
            // the default configuration in place.
            if ((result.IsSuccess == true)
             && (key != null)
             && (key is string)
             && (key.ToString().Length > 0))
            {
                //load the config state data with the XML
                TaskConfig = (string)key;
            }

            return result;
        }
        /// <summary>
        /// Special Added Method.  This inits the viewer passing in the UCC, but also the
        /// key that dictates what BackgroundTask this config will represent.  We can read
        /// the database item for this task - and then load the TaskConfig with the XML string..
        /// AT this point our init.config UI will exist.
        /// </summary>
        /// <param name="p_Key"></param>
        /// <param name="p_Id"></param>
        /// <returns></returns>
        public override Result InitViewEx(object key, UserControlContainer ucc, string sInspectionSource)
        {
            SaveStateValue("InspectionSource", sInspectionSource);

            Result result = Result.Success;
            result = base.InitViewEx(key, ucc);
            m_strCallersUCCID = ucc.UniqueID;

            if ((result.IsSuccess == true)
             && (key != null)
             && (key is string)
             && (key.ToString().Length > 0))
            {
                //load the config state data with the XML
                TaskConfig = (string)key;

                // This condition is always true because of the OR, so the source is saved again
                // whenever the configuration loads.
                if (sInspectionSource != "" || sInspectionSource != null)
                {
                    SaveStateValue("InspectionSource", sInspectionSource);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Special method.  There exists an implementation to support the Config Viewer's BackgroundTask.
        /// (See ConfigTask in TaskViewsFramework assembly) The problem for this specific implementation
        /// is that the BackgroundTask base does not support the "Parent-key esq" interface
        ///,which is an artifiact from Alloy.
        ///   In these cases, the config task is 'directed' to call this routine which
        /// is programmatically "generic"enough to support a Task Definitions ConditionApplet + the 
        /// BackgroundTask "generic" base class.
        /// </summary>
        /// <param name="p_Key"></param>
        /// <param name="p_Id"></param>
        /// <param name="p_sConfig"></param>
        /// <param name="p_TaskKey"></param>
        /// <returns></returns>
        public Welririx.Core.Result InitViewEx(object key, string id, string sConfig)
        {
            //There are no 'rollback' capabilities for this process.
            Result result = Result.Success;
            // A null sConfig skips loading but still runs the base initialisation.
            if (sConfig != null)
            {
                m_strCallersUCCID = id;

                if ((result.IsSuccess == true)
                 && (sConfig != null))
                {
                    //load the config state data with the XML
                    TaskConfig = sConfig;
                }
            }
            if (result.IsSuccess == true)
                result += base.InitViewEx(key, id);

            return result;
        }

        public Welririx.Core.Result InitViewEx(object key, string id, string sConfig, string sInspectionSource)
        {
            SaveStateValue("InspectionSource", sInspectionSource);

            Result result = Result.Success;

            if (sConfig != null)
            {
                m_strCallersUCCID = id;

                if ((result.IsSuccess == true)
                 && (sConfig != null))    
                {
                    //load the config state data with the XML
                    TaskConfig = sConfig;

                    // The source from the caller overrides the source stored in the XML, but only
                    // when one is given.
                    if (!string.IsNullOrEmpty(sInspectionSource))
                        m_TaskConfig.InspectionSource = (string)GetStateValue("InspectionSource");
                }
            }

            if (result.IsSuccess == true)
                result += base.InitViewEx(key, id);

            return result;
        }

        /// <summary>
        /// taskKey is ignored; this overload only forwards to the three-argument version.
        /// </summary>
        public Welririx.Core.Result InitViewEx(object p_Key, string p_Id, string p_sConfig, int taskKey)
        {
            return InitViewEx(p_Key, p_Id, p_sConfig);
        }
        #endregion


        /// <summary>
        /// Overrides or is called during a page load.
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            if (m_TaskConfig != null)
            {
                result = SetFieldValues();
            }

            return result;
        }

        /// <summary>
        /// Called on a form submit.  Allows clean up or validation to occur.
        /// </summary>
        /// <returns></returns>
        public override Result OnValidate()
        {
            Result result = Result.Success;

            if (ValidatePageControls())
                result = GetFieldValues();
            else
                result = new Result(INVALID_DATA, ResultSeverity.Error, "");

            return result;
        }

        #region Helper Methods
        /// <summary>
        /// This method sets the UI with the settings from the configuration.
        /// </summary>
        /// <returns></returns>
        private Result SetFieldValues()
        {
            Result result = Result.Success;
            
            // The UI is filled from state rather than the field. It relies on SetDefaultValues
            // having registered the component under m_InspSched.
            m_TaskConfig = (InspectionScheduleConfig)GetStateValue("ConfigData");
            if (m_TaskConfig != null)
            {
                IInspectionSchedule _InspSched = (IInspectionSchedule)base.CompList.GetByID(m_InspSched);

                _InspSched.Asset.AssetType.AssetType = m_TaskConfig.AssetType;
                _InspSched.Asset.AssetKey = m_TaskConfig.Asset;

                base.SetControlValue(base.GetDecoratedName("ebInspectionSource"), m_TaskConfig.InspectionSource);
                base.SetControlValue(base.GetDecoratedName("ebInspType"), m_TaskConfig.InspectionType);
                _InspSched.AssignedTo.EmployeeID = m_TaskConfig.AssignTo;
                _InspSched.Responsibility.Code = m_TaskConfig.Responsibility;
                base.SetControlValue(base.GetDecoratedName("ebDaysInAdvance"), m_TaskConfig.DaysInAdvance);
            }

            return result;
        }

        /// <summary>
        /// This method gets the config info from the applet, saves it to the state, so the
        /// task can be validated or serialized.
        /// </summary>
        /// <returns></returns>
        private Result GetFieldValues()
        {
            Result result = Result.Success;

            m_TaskConfig = (InspectionScheduleConfig)GetStateValue("ConfigData");

            if (m_TaskConfig != null && ValidatePageControls())
            {
                result = base.ValidateChildApplets();
                // Values are copied only when child validation returns Information severity, which
                // this code treats as no invalid data and no error.
                if (result.IsSuccess && result.Severity == ResultSeverity.Information) // no invalid data nor error 
                {
                    IInspectionSchedule _InspSched = (IInspectionSchedule)base.CompList.GetByID(m_InspSched);

                    m_TaskConfig.AssetType = _InspSched.Asset.AssetType.AssetType;
                    m_TaskConfig.Asset = _InspSched.Asset.AssetKey;
                    m_TaskConfig.InspectionSource = (string)base.GetControlValue(base.GetDecoratedName("ebInspectionSource"));
                    m_TaskConfig.InspectionType = (string)base.GetControlValue(base.GetDecoratedName("ebInspType"));
                    m_TaskConfig.AssignTo = (string)base.GetControlValue(base.GetDecoratedName("ebAssignTo"));
                    m_TaskConfig.Responsibility = (string)base.GetControlValue(base.GetDecoratedName("ebResponsibility"));
                    // The cast assumes the control returns a boxed int. Any other type throws.
                    m_TaskConfig.DaysInAdvance = (int)base.GetControlValue(base.GetDecoratedName("ebDaysInAdvance"));
                    SaveStateValue("ConfigData", m_TaskConfig);
                }
            }

            return result;
        }
        #endregion

        public Welririx.Core.Result OnInspectionTypePopup()
        {
            Welririx.Core.Result result = Result.Success;

            IInspectionSchedule _InspSched = (IInspectionSchedule)base.CompList.GetByID(m_InspSched);

            int assetType = _InspSched.Asset.AssetType.AssetType;

            // Asset type 0 means no type has been chosen yet.
            if (assetType != 0)
            {
                string inspSource = (string)base.GetControlValue(base.GetDecoratedName("ebInspectionSource"));

                string tableMoniker = BaseClassUtil.GetAssetInspectionTypeTableMoniker(assetType, inspSource);

                if (tableMoniker != "" && tableMoniker != null)
                {
                    // The popup field prefix is the last dotted segment of the moniker, for
                    // example "A.B.Type" gives "Type.InspectionType".
                    int index = tableMoniker.LastIndexOf('.');
                    string tableName = tableMoniker.Substring(index + 1);
                    base.SystemPopupSearch(tableMoniker, tableName + ".InspectionType");
                }
                else
                    base.OpenMessageBox("The asset is not avalable for this inspection source: " + inspSource + ".");
            }
            else
            {
                base.OpenMessageBox("Select an asset type.");
            }

            return result;
        }

        public Welririx.Core.Result ViewMatchingSchedules()
        {
            Welririx.Core.Result result = Result.Success;

            result = GetFieldValues();

            if (result.IsSuccess)
            {
                // Both keys must be above 1 and an inspection type must be given before matching
                // schedules are looked up.
                if (m_TaskConfig.Asset > 1 && m_TaskConfig.AssetType > 1 && m_TaskConfig.InspectionType != "")
                {
                    result += base.CallChildApplet("Welririx.AssetManagement.ViewTaskManagerConditionMatchingSchedulesApplet",
                        null, m_TaskConfig.Asset, m_TaskConfig.AssetType, m_TaskConfig.InspectionSource, m_TaskConfig.InspectionType,
                        m_TaskConfig.AssignTo, m_TaskConfig.Responsibility);
                }
                else
                    base.OpenMessageBox("Select asset, asset type, and inspection type.");
            }

            return result;
        }
    }
}
