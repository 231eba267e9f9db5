/*
 * Drives the create/update form for one asset's inspection schedule. It keeps one
 * InspectionSchedule component in the component list under a fixed ID. SetDefaultValues adds that
 * component. The InitView overloads seed it with an asset type, an asset key, an inspection type
 * key or a stored schedule loaded by key, and they set the updateExistingSched and showSavedPage
 * flags. InitialLoad uses the flags to show the inspection type name, enable or disable the usage
 * field and set the header, or to fill the confirmation page. OnSave validates the page and child
 * applets, maps the typed inspection type to its key, adds or updates, then shows the confirmation
 * page or closes.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement
{
	/// <summary>
	///  CreateSchedule
	///  
	///Applets--------
	///CreateScheduleApplet, InspectionTypePopupApplet
	///
	///Pages--------
	///CreateSchedule.aspx, AfterSaveSchedule.aspx, AssetPopup.aspx
	/// </summary>
	public class CreateInspectionScheduleApplet : ChildVisualApplet
	{
        #region Fields
        //--- Form for inspect sched
        private const string m_InspSched = "InspSched";
        #endregion Fields

		public CreateInspectionScheduleApplet()
		{
        }

        #region Properties
        /// <summary>
        /// The form page for every start. The confirmation page is reached separately, by OnSave.
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + "/CreateInspectionSchedule.aspx"; }
        }

        #endregion Properties

        #region Public Methods
        //
        // Start
        //
        public override Result InitView()
        {
            // Starts a new schedule in the current view with a confirmation page after saving.
            // Both flags are set because InitialLoad and OnSave read them with a direct bool cast.
            SaveStateValue("updateExistingSched", false);
            SaveStateValue("showSavedPage", true);

            SetViewPage(PageUrl);

            return Result.Success;
        }

        /// <summary>
        /// Starts a new schedule with a preset asset type, which InitialLoad uses for the
        /// inspection type lookup and the usage field. The asset key is not set here.
        /// </summary>
        public override Result InitView(object assetType)
        {
            Result result = Result.Success;

            SaveStateValue("showSavedPage", true);

            IInspectionSchedule inspSched = (IInspectionSchedule)CompList.GetByID(m_InspSched);
            if (inspSched != null)
            {
                inspSched.Asset.AssetType.AssetType = Converter.CastToInt(assetType);
                inspSched.InspectionSource = AssetInspectionSource.AssetManagement;
            }

            SaveStateValue("updateExistingSched", false);

            result = SetViewPage(PageUrl);

            return result;
        }

        //
        // New method that will take in the assetKey and inspectionType so that the results
        // will be filtered. 
        //
        public Result InitView(int AssetKey, int InspTypeKey, string Source)
        {
            Result result = Result.Success;

            // Windowed starts set this to false, so OnSave closes the window instead of moving to
            // the confirmation page.
            SaveStateValue("showSavedPage", false);

            IInspectionSchedule inspSched = (IInspectionSchedule)CompList.GetByID(m_InspSched);
            if (inspSched != null)
            {
                inspSched.Asset.AssetKey = AssetKey;
                // Presets the inspection type key. InitialLoad shows its name only when the
                // component's asset type is above 1, and this overload sets the asset key but not
                // the asset type.
                inspSched.InspectionType = InspTypeKey;
                inspSched.InspectionSource = AssetInspectionSource.AssetManagement;
            }

            SaveStateValue("updateExistingSched", false);

            // The flags are saved before the window opens, so InitialLoad in that window finds
            // them.
            result = OpenWindow(PageUrl);

            return result;
        }

        public Result InitView(int assetType, int assetKey)
        {
            Result result = Result.Success;

            SaveStateValue("showSavedPage", false);

            IInspectionSchedule inspSched = (IInspectionSchedule)CompList.GetByID(m_InspSched);
            if (inspSched != null)
            {
                // Setting both the key and the type lets InitialLoad decide the usage field for
                // this asset on first display.
                inspSched.Asset.AssetKey = assetKey;
                inspSched.Asset.AssetType.AssetType = assetType;
                inspSched.InspectionSource = AssetInspectionSource.AssetManagement;
            }

            SaveStateValue("updateExistingSched", false);

            result = OpenWindow(PageUrl);

            return result;
        }

        //
        // New InitView that uses the ScheduleKey
        //
        public Result InitView(int assetType, int assetKey, int scheduleKey)
        {
            Result result = Result.Success;

            SaveStateValue("showSavedPage", false);

            IInspectionSchedule inspSched = (IInspectionSchedule)CompList.GetByID(m_InspSched);
            if (inspSched != null)
            {
                // The key is set before LoadByKey so the stored schedule loads into this
                // component. result is replaced by the load result, and the window result is added
                // to it.
                inspSched.InspectionScheduleKey = scheduleKey;
                result = inspSched.LoadByKey();
                // Set after the load, so any stored source is overwritten with Asset Management.
                inspSched.InspectionSource = AssetInspectionSource.AssetManagement;
            }

            // The only start that sets update mode, which makes OnSave call
            // UpdateInspectionSchedule.
            SaveStateValue("updateExistingSched", true);

            result += OpenWindow(PageUrl);
            return result;
        }

        #endregion Public Methods

        #region Protected Methods
        /// <summary>
        /// Branches on the page being shown. The confirmation page gets the saved key and a message
        /// chosen by updateExistingSched. The form gets the inspection type name, the usage field
        /// state and, on update, the header. The base InitialLoad runs after either branch.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            bool updating = (bool)GetStateValue("updateExistingSched");
            
            if (Page.ViewPage == "AfterSaveInspSchedule.aspx")
            {
                Label lbl = (Label)FindControl("lbISNo");
                if (lbl != null)
                {
                    IInspectionSchedule inspSched = (IInspectionSchedule)CompList.GetByID(m_InspSched);
                    // Shows the InspectionScheduleKey held by the component after the save, as
                    // text.
                    lbl.Text = Converter.CastToString(inspSched.InspectionScheduleKey);
                }

                Label msg = (Label)FindControl("lbMessage");
                if (msg != null)
                {
                    String str = "";
                    if (updating)
                    {
                        str += "has been updated.";
                    }
                    else
                    {
                        str += "has been saved.";
                    }

                    msg.Text = str;
                }
            }
            else
            {
                IInspectionSchedule inspSched = (IInspectionSchedule)CompList.GetByID(m_InspSched);
                int assetType = inspSched.Asset.AssetType.AssetType;
                // Types of 1 or less are treated as unset, so the inspection type box and the
                // usage field keep the state the page gives them.
                if (assetType > 1)
                {
                    if (inspSched.InspectionType > 0)
                    {
                        EditBox eb = FindControl("ebInspType") as EditBox;
                        if (eb != null)
                        {
                            // Loads the type table row by key only to show its name. OnSave maps
                            // the typed name back to a key.
                            String moniker = BaseClassUtil.GetAssetInspectionTypeTableMoniker(assetType, "S");
                            IComponent comp = NewComponent(moniker, CurrentUser);
                            comp.SetProperty("InspectionTypeKey", inspSched.InspectionType);
                            // Added to the method's result, so a failed lookup is returned from
                            // InitialLoad too.
                            result += comp.LoadByKey();
                            if (result.IsSuccess && !result.IsNoDataFound)
                            {
                                eb.Text = comp.GetProperty("InspectionType").ToString();
                            }
                        }
                    }

                    // Enabled only for types that support usage and are not among the system types
                    // excluded in IsUsageEquipmentAsset.
                    if (IsUsageEquipmentAsset(inspSched.Asset.AssetType))
                    {
                        result += EnableControl("ebReschedByUsageValue", true);
                    }
                    else
                    {
                        result += EnableControl("ebReschedByUsageValue", false);
                    }
                }

                CreateInspectionSchedule page = Page as CreateInspectionSchedule;
                if (updating)
                {
                    page.HeaderTitle = "Update Inspection Schedule";
                }
            }

            result += base.InitialLoad();
            return result;
        }

        /// <summary>
        /// Adds a new InspectionSchedule under the shared ID after the base defaults. Every other
        /// method fetches and casts it from there.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = base.SetDefaultValues();

            //--- create the InspSched, if nothing in the CompList matches it
            IInspectionSchedule entity = (IInspectionSchedule)this.NewComponent("Welririx.AssetManagement.InspectionSchedule");
            if (entity != null)
                this.CompList.Add(entity, m_InspSched);

            return result;
        }

        /// <summary>
        /// Clears both flags so a later start cannot inherit update mode or the close-after-save
        /// choice.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue("updateExistingSched");
            ClearStateValue("showSavedPage");
        }

        #endregion Protected Methods

        #region Event Handlers

        /// <summary>
        /// Clears the inspection type and sets the usage field from the asset type already held by
        /// the component, not from a control value. When usage is not supported, the value is reset
        /// to "0.00" before the field is disabled, so the disabled box shows zero.
        /// </summary>
        public Result OnAssetTypeSelect()
        {
            Result result = Result.Success;

            IInspectionSchedule inspSched = (IInspectionSchedule)CompList.GetByID(m_InspSched);
            result += SetControlValue("ebInspType", "");
            if (IsUsageEquipmentAsset(inspSched.Asset.AssetType))
            {
                result += EnableControl("ebReschedByUsageValue", true);
            }
            else
            {
                result += SetControlValue("ebReschedByUsageValue", "0.00");
                result += EnableControl("ebReschedByUsageValue", false);
            }
            return result;
        }

        public Result OnInspectionTypePopup()
        {
            Result result = Result.Success;

            IInspectionSchedule inspSched = (IInspectionSchedule)CompList.GetByID(m_InspSched);
            // The value of the control that raised the event is passed to the picker along with
            // the asset type.
            String ctrlName = (String)GetControlValue(VContext.SourceID);

            // A type of 1 or less is treated as no asset selected, as in InitialLoad. The user is
            // asked to pick an asset instead of opening an empty list.
            if (inspSched.Asset.AssetType.AssetType > 1)
            {
                String applt = "Welririx.AssetManagement.InspectionTypePopupApplet";
                EventDelegate cback = new Welririx.UI.Web.Events.EventDelegate(InspectionTypePopupClosed);
                result = CallChildApplet(applt, cback, inspSched.Asset.AssetType.AssetType, ctrlName);
            }
            else
            {
                string msgId = "SelectAsset";
                // The text comes from the localized string with ID SelectAsset and is attached to
                // GROUPAREA1. In this branch result stays Success.
                Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetValidationMsg("GROUPAREA1", 
                    base.LoadLocalString(msgId)));
            }

            return result;
        }

        /// <summary>
        /// Picker callback. Only val[1] is used, as the inspection type text written into the
        /// control whose name contains ebInspType. With fewer than two values nothing changes.
        /// </summary>
        public Result InspectionTypePopupClosed(params object[] val)
        {
            Result result = Result.Success;
            if (val != null && val.Length > 1)
            {
                result += SetControlValueContaining("ebInspType", val[1].ToString());
            }
            return result;
        }

        /// <summary>
        /// If ValidatePageControls fails, nothing else runs and Success is returned. The later
        /// checks each add a message and clear proceed, so every problem is shown at once, and the
        /// save runs only if proceed is still true and result is a success.
        /// </summary>
        public Result OnSave()
        {
            Result result = Result.Success;

            //--- validate most fields on this page
            //--- doesn't perform req. field check on fields from child pages
            if (ValidatePageControls())
            {
                //--- validate the fields from the child applets
                result = ValidateChildApplets();
                // Continues only when the child applets return a success with Success severity.
                // Any other severity stops the save here without a message from this method.
                if (result.IsSuccess && result.Severity == ResultSeverity.Success)
                {

                    // now, perform the missing validation which were not
                    // done by Component Framework. The reason why they weren't done by Component
                    // Framework is due to the huge number of fields on the page.
                    // This did however open the door to straying away from using
                    // mandated fields and maxlengths from the meta-data :-(

                    bool proceed = true;

                    IInspectionSchedule inspSched = (IInspectionSchedule)CompList.GetByID(m_InspSched);

                    // set inspectionSource to Asset Management by default
                    // it seem that this is not being done properly by CF
                    inspSched.InspectionSource = AssetInspectionSource.AssetManagement;

                    if (inspSched.ValidOnWeekday == false && inspSched.ValidOnWeekend == false)
                    {
                        proceed = false;
                        CmdSetValidationMsg msg = new CmdSetValidationMsg("gbWorkDayOptions", "At least one of Weekend or Weekday must be selected.");
                        Page.AddCommand(msg);
                    }

                    // A schedule needs at least one trigger, and both intervals are read from the
                    // component. For example, time 0 with usage 500 passes, while 0 and 0 blocks
                    // the save.
                    if (inspSched.TimeInterval == 0 && inspSched.UsageInterval == 0)
                    {
                        proceed = false;
                        CmdSetValidationMsg msg = new CmdSetValidationMsg("ebInterval", "Either time interval or usage schedule must be entered.");
                        Page.AddCommand(msg);
                    }

                    /***
                     * For some reason inspSched.InspectionType will not validate the data entered
                     * in a dataset using the "Financial Years Inspection Type" list.
                     * To resolve this the comp-list for "inspectiontype" will be loaded then
                     * the InspectionTypeKey will be passed on to inspSched           
                     ***/
                    String tableMoniker = BaseClassUtil.GetAssetInspectionTypeTableMoniker(
                        inspSched.Asset.AssetType.AssetType, "S");
                    // With no table moniker, the typed type is not checked and the component keeps
                    // its current key.
                    if (tableMoniker != null)
                    {
                        IComponent compInspectType = NewComponent(tableMoniker, CurrentUser);
                        String inspType = (String)GetControlValue("ebInspType");
                        // Looks up the typed name, narrowed to the asset type unless that type is
                        // a system type.
                        compInspectType.SetProperty("InspectionType", inspType);

                        //If not system type, use the assettype query. Else, don't use it.
                        if (inspSched.Asset.AssetType.IsSystemType() == false)
                            compInspectType.SetProperty("AssetType.AssetType", inspSched.Asset.AssetType.AssetType);

                        result += compInspectType.LoadByID();
                        // An unknown type is flagged only when the load otherwise succeeded. Any
                        // other failure takes the else branch and is then stopped by the IsSuccess
                        // check below.
                        if (result.IsSuccess && result.IsNoDataFound)
                        {
                            proceed = false;
                            CmdSetValidationMsg msg = new CmdSetValidationMsg("ebInspType", "Invalid inspection type.");
                            Page.AddCommand(msg);
                        }
                        else
                        {
                            int iInspectTypeKey = Converter.CastToInt(compInspectType.GetProperty("InspectionTypeKey"));
                            // The schedule stores the key found for the typed name, not the name
                            // itself.
                            inspSched.InspectionType = iInspectTypeKey;
                        }
                    }

                    if (result.IsSuccess)
                    {
                        if (proceed)
                        {
                            // In the code shown, update mode comes only from InitView(assetType,
                            // assetKey, scheduleKey).
                            bool updating = (bool)GetStateValue("updateExistingSched");
                            if (updating)
                            {
                                result += inspSched.UpdateInspectionSchedule();
                            }
                            else
                            {
                                result += inspSched.AddInspectionSchedule();
                            }
                            if (result.IsSuccess)
                            {
                                // InitView() and InitView(object) show the confirmation page,
                                // while the three windowed starts close the view here.
                                if ((bool)GetStateValue("showSavedPage"))
                                {
                                    result += SetViewPage(PagePath + "/AfterSaveInspSchedule.aspx");
                                }
                                else
                                {
                                    CloseView(true);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Closes the view with true, the same call OnSave makes on the windowed starts.
        /// </summary>
        public Result FinishRule()
        {
            return CloseView(true);
        }		

        /// <summary>
        /// Opens the info viewer for the key the component holds now, for example the key just
        /// shown after a save.
        /// </summary>
        public Result OnOpenViewer()
        {
            Result result = Result.Success;

            IInspectionSchedule inspSched = (IInspectionSchedule)CompList.GetByID(m_InspSched);

            // Launches the viewer
            result += CallChildApplet(
                "Welririx.AssetManagement.InspectionScheduleInfoViewerApplet", 
                new EventDelegate(OnCloseViewer),
                    inspSched.InspectionScheduleKey
				);

            return result;
        }

        /// <summary>
        /// Viewer callback: it ignores the returned values and changes nothing.
        /// </summary>
        public Result OnCloseViewer(params object[] objs)
        {
            return Result.Success;
        }

        /**
         *  Determines whether or not the asset passed in is 'Usage' required.
         *      returns true if 'Usage' required field is to be enabled, false if it is to be disabled.
         */
        private bool IsUsageEquipmentAsset(IAssetType assetType)
        {
            // Starts false, so a type without usage support never enables the field. A supporting
            // type is enabled unless it is one of the six listed system asset types, which set it
            // back to false.
            bool ret = false;
            if (assetType.DoesSupportUsage())
            {
                ret = true;
                switch (assetType.AssetType)
                {
                    case (int)SystemAssetTypes.ASSET_TYPE_FAC_ASSET:
                    case (int)SystemAssetTypes.ASSET_TYPE_EXTERNAL_ASSET:
                    case (int)SystemAssetTypes.ASSET_TYPE_PROPERTY:
                    case (int)SystemAssetTypes.ASSET_TYPE_ITEM:
                    case (int)SystemAssetTypes.ASSET_TYPE_VEHICLE:
                    case (int)SystemAssetTypes.ASSET_TYPE_SYSTEM_ASSET:
                        ret = false;
                        break;
                    default:
                        break;
                }
            }
            return ret;
        }
        #endregion
    }
}
