/*
 * Drives the create/update form for a group inspection schedule. It keeps one
 * GroupInspectionSchedule component in the component list under a fixed ID. SetDefaultValues adds
 * that component, and the InitView overloads seed it with an asset type, or with a stored schedule
 * loaded by key. They also write two state flags, updateExistingSched and showSavedPage.
 * InitialLoad reads the flags either to fill the confirmation page or to fill the asset type list,
 * the inspection type name and the header. OnSave validates the form, turns the typed inspection
 * type into its key, then adds or updates, and finally shows the confirmation page or closes the
 * view as the flags decide.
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
    /// This Applet is used in create/update group inspection schedule
    /// for multiple asset on a single applet component
    ///  
    ///Applets--------
    ///CreateGroupInspectionScheduleApplet,InspectionTypePopupApplet
    ///
    ///Pages--------
    ///CreateGroupInspectionSchedule.aspx,
    ///GroupInspSchedAssetList.aspx,
    ///AfterSaveGroupInspSchedule.aspx
    ///
    ///Components--------
    ///GroupInspectionSchedule, GroupInspectionScheduleList
	/// </summary>
	public class CreateGroupInspectionScheduleApplet : ChildVisualApplet
	{
        #region Fields
        //--- Form for group inspect sched
        private const string m_GroupInspSched = "GroupInspSched";

        protected const string m_AssetTypes = "AssetTypes"; //This is the AssetTypes list.
        #endregion Fields

		public CreateGroupInspectionScheduleApplet()
		{
        }

        #region Properties
        /// <summary>
        /// Both the create and update starts open this page, so changing the path moves every entry
        /// point at once.
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + "/CreateGroupInspectionSchedule.aspx"; }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Plain start for a new schedule. Both flags are written here because InitialLoad and
        /// OnSave read them with a direct bool cast and expect them to be set. showSavedPage true
        /// sends a successful save to the confirmation page instead of closing the view.
        /// </summary>
        public override Result InitView()
        {
            SaveStateValue("updateExistingSched", false);
            SaveStateValue("showSavedPage", true);

            SetViewPage(PageUrl);

            return Result.Success;
        }

        /// <summary>
        /// Start for a new schedule with a preselected asset type. The value goes through
        /// Converter.CastToInt into the component, and InitialLoad later uses it to preselect the
        /// drop-down and decide whether to look up an inspection type name. If no component is
        /// registered under the ID, only the flags are set.
        /// </summary>
        public override Result InitView(object assetType)
        {
            Result result = Result.Success;

            SaveStateValue("showSavedPage", true);

            IGroupInspectionSchedule inspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);
            if (inspSched != null)
            {
                inspSched.AssetType.AssetType = Converter.CastToInt(assetType);
                inspSched.InspectionSource = AssetInspectionSource.AssetManagement;
            }

            SaveStateValue("updateExistingSched", false);

            // Unlike the update start, this shows the form in the current view instead of opening
            // a window.
            result = SetViewPage(PageUrl);

            return result;
        }

        //
        // New InitView that uses the GroupInspectionScheduleKey
        //
        public Result InitView(int scheduleKey)
        {
            Result result = Result.Success;

            IGroupInspectionSchedule inspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);
            if (inspSched != null)
            {
                // The key must be set before LoadByKey so that the stored schedule loads into this
                // same component and the form shows its saved values. A failed load is added to
                // the result, but the window still opens.
                inspSched.GroupInspectionScheduleKey = scheduleKey;
                result += inspSched.LoadByKey();
                // Set after the load, so any source stored with the schedule is replaced by Asset
                // Management.
                inspSched.InspectionSource = AssetInspectionSource.AssetManagement;
            }

            // Puts OnSave on the update path and changes the page header to "Update".
            // The windowed start closes the window after a successful save.
            SaveStateValue("updateExistingSched", true);
            SaveStateValue("showSavedPage", false);

            // The window result is added to the load result, so the caller sees both outcomes.
            result += OpenWindow(PageUrl);
            return result;
        }

        #endregion Public Methods

        #region Protected Methods
        /// <summary>
        /// Runs when the applet's current page is first shown and branches on the page name. The
        /// confirmation page gets the saved key and a message, and any other page gets the form set
        /// up. base.InitialLoad runs after either branch has filled its controls.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            // Read before the branch because both the confirmation wording and the update header
            // depend on it.
            bool updating = (bool)GetStateValue("updateExistingSched");
            IGroupInspectionSchedule inspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);

            if (Page.ViewPage == "AfterSaveGroupInspSchedule.aspx")
            {
                Label lbl = FindControl("lbGISNo") as Label;
                if (lbl != null)
                {
                    inspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);
                    // Shows the GroupInspectionScheduleKey held by the component after the save,
                    // as text.
                    lbl.Text = Converter.CastToString(inspSched.GroupInspectionScheduleKey);
                }

                Label m = FindControl("lbMessage") as Label;
                if (m != null)
                {
                    String str = "";
                    // The same flag that made OnSave choose add or update picks the wording here.
                    if (updating)
                    {
                        str += "has been updated.";
                    }
                    else
                    {
                        str += "has been saved.";
                    }

                    m.Text = str;
                }
            }
            else
            {
                // Fills the list from the purchased asset types of the AllAssets list. Each item
                // shows the full display name and carries the numeric type as its value text,
                // which OnAssetTypeSelect parses back with Converter.CastToInt.
                DropDownBox ddlAssetType = (DropDownBox)FindControl("ddbAssetType");
                if (ddlAssetType != null)
                {
                    IAssetList assetListComp = ServerApplication.Resolve<IAssetList>();
                    assetListComp.ListId = "AllAssets";
                    IAssetTypeCollection assetTypeCol = assetListComp.CreateAssetTypeList();

                    foreach (IAssetType at in assetTypeCol.PurchasedAssetTypes)
                    {
                        DropDownItem ddItem = new DropDownItem(at.FullDisplayName, at.AssetType.ToString(), "");
                        ddlAssetType.AddItem(ddItem);
                    }
                }

                // Types of 1 or less are treated as not chosen, so no default item or inspection
                // type name is set. For example, type 5 preselects the item with value "5" and
                // looks up the name if an inspection type key is present, while 0 or 1 leaves both
                // untouched.
                int iAssetType = inspSched.AssetType.AssetType;

                if (iAssetType > 1)
                {
                    DropDownBox ddbType = FindControl("ddbAssetType") as DropDownBox;
                    if (ddbType != null)
                    {
                        // Uses the same ToString form as the item values built above, so it lines
                        // up with the matching item.
                        ddbType.DefaultValue = inspSched.AssetType.AssetType.ToString();
                    }

                    if (inspSched.InspectionType > 0)
                    {
                        EditBox eb = FindControl("ebInspType") as EditBox;
                        if (eb != null)
                        {
                            // Loads the inspection type table row by key only to show its name in
                            // the edit box. OnSave later maps the typed name back to a key.
                            String moniker = BaseClassUtil.GetAssetInspectionTypeTableMoniker(iAssetType, "S");
                            IComponent comp = NewComponent(moniker, CurrentUser);
                            comp.SetProperty("InspectionTypeKey", inspSched.InspectionType);
                            result += comp.LoadByKey();
                            // The load result is added to the method's result, so a failed lookup
                            // is also returned from InitialLoad and not only left as a blank box.
                            if (result.IsSuccess && !result.IsNoDataFound)
                            {
                                eb.Text = comp.GetProperty("InspectionType").ToString();
                            }
                        }
                    }
                }

                // This cast assumes the page is a CreateGroupInspectionSchedule. Any other page
                // class gives a null reference on update.
                CreateGroupInspectionSchedule page = Page as CreateGroupInspectionSchedule;
                if (updating)
                {
                    page.HeaderTitle = "Update Group Inspection Schedule";
                }
            }

            result += base.InitialLoad();
            return result;
        }

        /// <summary>
        /// Adds a new GroupInspectionSchedule under the shared ID after the base defaults. Every
        /// handler fetches it by that ID and casts it to IGroupInspectionSchedule, so the
        /// registered type must implement that interface.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = base.SetDefaultValues();

            //--- create the InspSched, if nothing in the CompList matches it
            IGroupInspectionSchedule entity = (IGroupInspectionSchedule)this.NewComponent("Welririx.AssetManagement.GroupInspectionSchedule");
            if (entity != null)
                this.CompList.Add(entity, m_GroupInspSched);

            return result;
        }

        /// <summary>
        /// Clears both flags written by the InitView overloads, so a later start of the applet
        /// cannot inherit update mode or the close-after-save choice.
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
        /// Reads the drop-down through its decorated control name and stores the parsed type on the
        /// component, so InitialLoad, the picker and OnSave all see the new type. The inspection
        /// type box is cleared because a type picked for the old asset type may not belong to the
        /// new one.
        /// </summary>
        public Result OnAssetTypeSelect()
        {
            Result result = Result.Success;

            IGroupInspectionSchedule inspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);
            
            string ctrlName = GetDecoratedName("ddbAssetType");
            String selected = (String)GetControlValue(ctrlName);
            int assetType = Converter.CastToInt(selected);
            inspSched.AssetType.AssetType = assetType;
            
            result += SetControlValue("ebInspType", "");

            return result;

        }

        public Result OnInspectionTypePopup()
        {
            Result result = Result.Success;

            IGroupInspectionSchedule inspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);
            // The value held by the control that raised the event is passed to the picker,
            // together with the current asset type, so the picker lists types for that asset type.
            String ctrlName = (String)GetControlValue(VContext.SourceID);

            String applt = "Welririx.AssetManagement.InspectionTypePopupApplet";
            EventDelegate cback = new Welririx.UI.Web.Events.EventDelegate(InspectionTypePopupClosed);
            result = CallChildApplet(applt, cback, inspSched.AssetType.AssetType, ctrlName);

            return result;
        }

        /// <summary>
        /// Callback from the picker. Only the second element of val is used, as the inspection type
        /// text written into the control whose name contains ebInspType. With fewer than two values
        /// nothing changes.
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
        /// If ValidatePageControls fails, nothing else runs and Success is returned. Otherwise each
        /// later check adds its own message and clears proceed, so the user sees every problem at
        /// once. Saving happens only when proceed is still true and the accumulated result is a
        /// success.
        /// </summary>
        public Result OnSave()
        {
            Result result = Result.Success;

            //--- validate most fields on this page
            //--- doesn't perform req. field check on fields from child pages
            if (ValidatePageControls())
            {
                // now, perform the missing validation which were not
                // done by Component Framework. The reason why they weren't done by Component
                // Framework is due to the huge number of fields on the page.
                // This did however open the door to straying away from using
                // mandated fields and maxlengths from the meta-data :-(

                bool proceed = true;

                
                IGroupInspectionSchedule inspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);

                // set inspectionSource to Asset Management by default
                // it seem that this is not being done properly by CF
                inspSched.InspectionSource = AssetInspectionSource.AssetManagement;

                // The flags are read from the component rather than from the check boxes. For
                // example, both unset gives false and false, which blocks the save.
                if ((inspSched.ValidOnWeekday == false) && (inspSched.ValidOnWeekend == false))
                {
                    proceed = false;
                    CmdSetValidationMsg msg = new CmdSetValidationMsg("gbWorkDayOptions", "At least one of Weekend or Weekday must be selected.");
                    Page.AddCommand(msg);
                }

                // An empty or non-numeric entry counts as 0 and gets the same message.
                int interval = Converter.CastToInt(GetControlValue("ebInterval"));
                // For example, "0", "-3" or an empty box all block the save, while "7" passes.
                if (interval <= 0)
                {
                    proceed = false;
                    CmdSetValidationMsg msg = new CmdSetValidationMsg("ebInterval", "A value greater than 0 is required for Time Interval.");
                    Page.AddCommand(msg);
                }

                /***
                 * For some reason inspSched.InspectionType will not validate the data entered
                 * in a dataset using the "Financial Years Inspection Type" list.
                 * To resolve this the comp-list for "inspectiontype" will be loaded then
                 * the InspectionTypeKey will be passed on to inspSched           
                 ***/
                String tableMoniker = BaseClassUtil.GetAssetInspectionTypeTableMoniker(inspSched.AssetType.AssetType, "S");
                // With no table moniker for the asset type, the typed inspection type is not
                // checked and the component keeps whatever key it already had.
                if (tableMoniker != null)
                {
                    IComponent compInspectType = NewComponent(tableMoniker, CurrentUser);
                    // Looks up the typed name, narrowed to the asset type unless that type is a
                    // system type, and LoadByID loads the match into compInspectType.
                    String inspType = (String)GetControlValue("ebInspType");
                    compInspectType.SetProperty("InspectionType", inspType);

                    //If not system type, use the assettype query. Else, don't use it.
                    if (inspSched.AssetType.IsSystemType() == false)
                        compInspectType.SetProperty("AssetType.AssetType", inspSched.AssetType.AssetType);

                    result += compInspectType.LoadByID();
                    // Only NoDataFound counts as an unknown type and gets a field message. Any
                    // other failure stays in result and stops the save at the IsSuccess check
                    // below.
                    if (result.IsNoDataFound)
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
                        // In the code shown, only InitView(scheduleKey) sets this flag to true, so
                        // only that start reaches UpdateGroupInspSchedule.
                        bool bUpdating = (bool)GetStateValue("updateExistingSched");
                        if (bUpdating)
                        {
                            result += inspSched.UpdateGroupInspSchedule();
                        }
                        else
                        {
                            result += inspSched.AddGroupInspSchedule();
                        }
                        if (result.IsSuccess)
                        {
                            // The InitView() and InitView(object) starts move to the confirmation
                            // page, whose InitialLoad shows the key and the saved or updated
                            // message.
                            if ((bool)GetStateValue("showSavedPage"))
                            {
                                result += SetViewPage(PagePath + "/AfterSaveGroupInspSchedule.aspx");
                            }
                            else
                            {
                                CloseView(true);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Closes the view with true, the same call OnSave makes when showSavedPage is false.
        /// </summary>
        public Result FinishRule()
        {
            return CloseView(true);
        }		

        /// <summary>
        /// Opens the info viewer for whatever key the component holds now, for example the key just
        /// shown on the confirmation page.
        /// </summary>
        public Result OnOpenViewer()
        {
            Result result = Result.Success;

            IGroupInspectionSchedule inspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);

            // Launches the viewer
            result += CallChildApplet(
                "Welririx.AssetManagement.GroupInspectionScheduleInfoViewerApplet",
                new Welririx.UI.Web.Events.EventDelegate(OnCloseViewer),
                    inspSched.GroupInspectionScheduleKey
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

        #endregion
    }
}
