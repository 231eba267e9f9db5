/*
 * Runs the viewer for one asset's inspection schedule. It loads the schedule by key, fills the
 * page, keeps the inspection type name in step with the record, and validates and saves edits.
 * SetDefaultValues registers the schedule in CompList under m_InspSched, and each rule reads it
 * back from there. Unlike the group viewer, this one supports usage: IsUsageEquipmentAsset decides
 * whether the asset counts as usage equipment. That result controls the unit of measure shown,
 * whether the usage-based reschedule value can be edited, and whether a usage interval alone
 * passes validation.
 */
using System;
using System.Linq;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.AssetManagement.Events;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Transactions;


namespace Welririx.AssetManagement
{
    /// <summary>
    /// Inspection Schedule Info Viewer.
    /// </summary>
    public class InspectionScheduleInfoViewerApplet : InfoViewerApplet
    {
        private const string m_InspSched = "InspSched";

        public InspectionScheduleInfoViewerApplet() { }

        #region Properties
        protected override string PageUrl
        {
            get
            {
                return base.PagePath + "/InspectionScheduleInfoViewer.aspx";
            }
        }
        #endregion

        #region Applet Rule API
        public Result InitView(int scheduleKey)
        {
            // Base viewer setup comes first. The schedule is keyed and loaded only if it is in
            // CompList, and the window opens regardless, with load errors carried in the result.
            Result res = base.InitInfoViewer(scheduleKey, m_InspSched);
            IInspectionSchedule insSchedWithKey = (IInspectionSchedule)CompList.GetByID(m_InspSched);
            if (insSchedWithKey != null)
            {
                insSchedWithKey.InspectionScheduleKey = scheduleKey;
                res += insSchedWithKey.LoadByKey();
            }
            res += base.OpenWindow(this.PageUrl, 1000, 836);
            return res;
        }

        protected override Result InitialLoad()
        {	
            Result res = Result.Success;

            IInspectionSchedule insSched = (IInspectionSchedule)CompList.GetByID(m_InspSched);

            // Get Usage UOM for Equipment asset types
            if (IsUsageEquipmentAsset(insSched.Asset.AssetType))
            {
                // Reads the unit code from the asset's detail component; an empty code leaves the
                // box as it is.
                string assetUomCode = ((IComponent)insSched.Asset.Detail).GetProperty("TotalUsageUOM.Code").ToString();
                EditBox ebUsageUOM = this.FindControl("ebUsageUOM") as EditBox;
                if (ebUsageUOM != null && assetUomCode != "")
                {
                    ebUsageUOM.Text = assetUomCode;
                }
            }

            res += this.SetInspectionType();

            // Usage equipment gets the DisabledCanEdit attribute on the usage reschedule box.
            // Other assets have the box disabled and the attribute cleared.
            if (IsUsageEquipmentAsset(insSched.Asset.AssetType))
            {
                res += base.SetControlAttribute("ebReschedByUsageValue", "DisabledCanEdit", true);
            }
            else
            {
                res += base.EnableControl("ebReschedByUsageValue", false);
                res += base.SetControlAttribute("ebReschedByUsageValue", "DisabledCanEdit", false);
            }

            res += base.InitialLoad();
            return res;
        }

        /// <summary>
        /// Maps the stored inspection type key to its name, as the group viewer does. Here the
        /// asset type comes from the schedule's asset, and load results are added to res rather
        /// than replacing it. The name is written only after a successful load that found data.
        /// </summary>
        private Result SetInspectionType()
        {
            Result res = Result.Success;

            IInspectionSchedule insSched = (IInspectionSchedule)CompList.GetByID(m_InspSched);

            string ebInspTypeDecoratedName = GetDecoratedName("ebInspType");
            if (!string.IsNullOrEmpty(ebInspTypeDecoratedName))
            {
                int type = insSched.Asset.AssetType.AssetType;
                string tableMoniker = BaseClassUtil.GetAssetInspectionTypeTableMoniker(type, "S");
                IComponent comp = this.NewComponent(tableMoniker, this.CurrentUser);
                comp.SetProperty("InspectionTypeKey", insSched.InspectionType);
                res += comp.LoadByKey();

                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    string insp = comp.GetProperty("InspectionType").ToString();
                    this.SetControlValue(ebInspTypeDecoratedName, insp);
                }
            }

            return res;
        }

        public override Result InfoNextButtonClicked(Object assetviewerparam, bool windowClosed)
        {
            // After base navigation moves to another schedule, the displayed inspection type name
            // is rebuilt from that schedule's key.
            Result res = base.InfoNextButtonClicked(assetviewerparam, windowClosed);
            res += SetInspectionType();
            return res;
        }

        public override Result InfoPreviousButtonClicked(Object assetviewerparam, bool windowClosed)
        {
            Result res = base.InfoPreviousButtonClicked(assetviewerparam, windowClosed);
            res += SetInspectionType();
            return res;
        }

        protected override Welririx.Core.Result SetDefaultValues()
        {
            Result res = base.SetDefaultValues();

            // The schedule registered here is the one InitView keys and loads and that the other
            // rules fetch without null checks.
            IInspectionSchedule insSched = (IInspectionSchedule)NewComponent("Welririx.AssetManagement.InspectionSchedule");
            if (insSched != null)
            {
                CompList.Add(insSched, m_InspSched);
            }

            return res;
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
        }
        #endregion

       
        #region Asset Type Selected
        /// <summary>
        /// Works from the asset type already on the schedule's asset; nothing is copied from a
        /// dropdown. The inspection type is cleared because it belongs to the old type's table. For
        /// non-usage assets, the usage reschedule value is reset to 0.00 before the box is
        /// disabled, so no stale usage value stays behind.
        /// </summary>
        public Result OnAssetTypeSelect()
        {
            Result res = Result.Success;

            IInspectionSchedule insSched = (IInspectionSchedule)CompList.GetByID(m_InspSched);

            res += base.SetControlValue("ebInspType", "");

            if (IsUsageEquipmentAsset(insSched.Asset.AssetType))
            {
                res += base.EnableControl("ebReschedByUsageValue", true);
                res += base.SetControlAttribute("ebReschedByUsageValue", "DisabledCanEdit", true);
            }
            else
            {
                res += base.SetControlValue("ebReschedByUsageValue", "0.00");
                res += base.EnableControl("ebReschedByUsageValue", false);
                res += base.SetControlAttribute("ebReschedByUsageValue", "DisabledCanEdit", false);
            }

            return res;

        }
        #endregion


        #region Inspection Type Popup
        public Result OnInspectionTypePopup()
        {
            Result res = Result.Success;
           
            
            IInspectionSchedule insSched = (IInspectionSchedule)CompList.GetByID(m_InspSched);
            //unpack SourceField deicsion coming from pop-up applet originator
            string controlID = (string)GetControlValue(VContext.SourceID); 
             
            
            string childAppletID = "Welririx.AssetManagement.InspectionTypePopupApplet";
            EventDelegate del = new EventDelegate(InspectionTypePopupClosed);
            // The popup receives the asset's type number and the ID of the control that raised the
            // event; its answer comes back through InspectionTypePopupClosed.
            object[] appletParams = new object[] { insSched.Asset.AssetType.AssetType, controlID };
            res = this.CallChildApplet(childAppletID, del, appletParams);
            return res;
        }

        /// <summary>
        /// Writes the second returned value into the ebInspType control; with a null array or fewer
        /// than two values nothing changes.
        /// </summary>
        public Result InspectionTypePopupClosed(params object[] val)
        {
            Result res = Result.Success;
          

            if (val != null && val.Length > 1)
            {
                res += this.SetControlValueContaining("ebInspType", val[1].ToString());
            }

            return res;
        }
        #endregion


        public override Result DefaultUpdateRule()
        {
            Result res = Result.Success;

            if (this.ValidatePageControls())
            {
                // Child applets are validated too. The checks continue only when that result is a
                // success whose severity is Message; any other outcome returns that result without
                // saving.
                res = this.ValidateChildApplets();
                if (res.IsSuccess && res.Severity == ResultSeverity.Message)
                {
                    bool validMoveOn = true;
                    IInspectionSchedule insSched = (IInspectionSchedule)CompList.GetByID(m_InspSched);

                    // get Usage UOM for Equipment asset types
                    if (IsUsageEquipmentAsset(insSched.Asset.AssetType))
                    {
                        // Refreshes the unit of measure on the page from the asset detail before
                        // the checks run.
                        string assetUomCode = ((IComponent)insSched.Asset.Detail).GetProperty("TotalUsageUOM.Code").ToString();
                        if (assetUomCode != "")
                        {
                            res += base.SetControlValue("ebUsageUOM", assetUomCode);
                        }
                    }

                    if (!insSched.ValidOnWeekday && !insSched.ValidOnWeekend)
                    {
                        validMoveOn = false;
                        CmdSetValidationMsg cmd = new CmdSetValidationMsg("gbWorkDayOptions", "At least one of Weekend or Weekday must be selected.");
                        this.Page.AddCommand(cmd);
                    }

                    // A schedule needs at least one interval. For example, time 0 with usage 500
                    // passes, while both at 0 fails with a message on ebInterval.
                    if (insSched.TimeInterval == 0 && insSched.UsageInterval == 0)
                    {
                        validMoveOn = false;
                        CmdSetValidationMsg cmd = new CmdSetValidationMsg("ebInterval", "Either time interval or usage schedule must be entered.");
                        this.Page.AddCommand(cmd);
                    }

                    // Resolves the typed inspection type name to its key in the asset type's
                    // table, narrowed by asset type for non-system types. No data blocks the save
                    // with a message; otherwise the key is stored on the schedule.
                    string tableMoniker = BaseClassUtil.GetAssetInspectionTypeTableMoniker(insSched.Asset.AssetType.AssetType, "S");
                    if (tableMoniker != null)
                    {
                        IComponent asiComp = this.NewComponent(tableMoniker, this.CurrentUser);
                        string ins = (string)this.GetControlValue("ebInspType");
                        asiComp.SetProperty("InspectionType", ins);
                        if (!insSched.Asset.AssetType.IsSystemType())
                        {
                            asiComp.SetProperty("AssetType.AssetType", insSched.Asset.AssetType.AssetType);
                        }
                        
                        res += asiComp.LoadByID();
                        if (res.IsNoDataFound)
                        {
                            validMoveOn = false;
                            CmdSetValidationMsg cmd = new CmdSetValidationMsg("ebInspType", "Invalid inspection type.");
                            this.Page.AddCommand(cmd);
                        }
                        else
                        {
                            int insKey = Converter.CastToInt(asiComp.GetProperty("InspectionTypeKey"));
                            insSched.InspectionType = insKey;
                        }
                    }                  

                    // Saves only when all lookups succeeded and no check failed. A successful save
                    // replaces res with the result of queuing the success command.
                    if (res.IsSuccess)
                    {
                        if (validMoveOn)
                        {
                            res += insSched.UpdateInspectionSchedule();
                            if (res.IsSuccess)
                            {
                                res = this.Page.AddCommand(new CmdUpdateRecordSuccess());
                            }

                        }
                    }
                }
            }

            return res;
        }


   
    

       #region Finish Rule
        /// <summary>
        /// Run Rule - Close View
        /// </summary>
        public Result FinishRule()
        {
            return this.CloseView(true);
        }       

        #endregion

        /// <summary>
        /// An asset type counts as usage equipment only when it supports usage and is none of the
        /// six listed system types. For example, the vehicle system type returns false even if it
        /// supports usage. Any type without usage support returns false without the list being
        /// checked.
        /// </summary>
        private bool IsUsageEquipmentAsset(IAssetType assetType)
        {
            bool isUsageEquipment = false;
            if (assetType.DoesSupportUsage())
            {
                isUsageEquipment = true;
                if (assetType.AssetType == (int)SystemAssetTypes.ASSET_TYPE_EXTERNAL_ASSET ||
                    assetType.AssetType == (int)SystemAssetTypes.ASSET_TYPE_FAC_ASSET ||
                    assetType.AssetType == (int)SystemAssetTypes.ASSET_TYPE_ITEM ||
                    assetType.AssetType == (int)SystemAssetTypes.ASSET_TYPE_PROPERTY ||
                    assetType.AssetType == (int)SystemAssetTypes.ASSET_TYPE_SYSTEM_ASSET ||
                    assetType.AssetType == (int)SystemAssetTypes.ASSET_TYPE_VEHICLE)
                {
                    isUsageEquipment = false;
                }
            }
            return isUsageEquipment;
        }
    }
}
