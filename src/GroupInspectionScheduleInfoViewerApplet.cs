/*
 * Runs the viewer for a group inspection schedule. It opens the schedule page, fills it from a
 * schedule component, keeps the inspection type name in step with the record, and validates and
 * saves edits. SetDefaultValues registers the schedule and an asset type collection in CompList,
 * and the other rules fetch the schedule back under the same ID. The schedule stores the
 * inspection type as a key but the page shows it as text. SetInspectionType therefore maps key to
 * name on load and navigation, and DefaultUpdateRule maps the typed name back to a key before
 * saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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
    /// Group Inspection Schedule Info Viewer.
    /// </summary>
    public class GroupInspectionScheduleInfoViewerApplet : InfoViewerApplet
    {
        private const string m_GroupInspSched = "GroupInspSched";
        /// <summary>
        /// CompList ID of the asset type collection loaded in SetDefaultValues; it is protected so
        /// derived applets can look it up.
        /// </summary>
        protected const string m_AssetTypes = "AssetTypes";

        public GroupInspectionScheduleInfoViewerApplet() { }

        #region Properties
        protected override string PageUrl
        {
            get
            {
                return base.PagePath + "/GroupInspectionScheduleInfoViewer.aspx";
            }
        }
        #endregion

        #region Applet Rule API
        public Result InitView(int scheduleKey)
        {
            // The base viewer is set up for this key first. The schedule is keyed and loaded only
            // if its CompList entry exists, and the window opens either way, with any load failure
            // carried in the returned result.
            Result res = base.InitInfoViewer(scheduleKey, m_GroupInspSched);
            IGroupInspectionSchedule grpInspSchedWithKey = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);
            if (grpInspSchedWithKey != null)
            {
                grpInspSchedWithKey.GroupInspectionScheduleKey = scheduleKey;
                res += grpInspSchedWithKey.LoadByKey();
            }
            res += base.OpenWindow(this.PageUrl, 1000, 836);
            return res;
        }

        protected override Result InitialLoad()
        {
            Result res = Result.Success;
          
            IGroupInspectionSchedule grpInspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);
            
            #region Group        

                DropDownBox ddpGroup = this.FindControl("ebAssetGroup") as DropDownBox;
                if (ddpGroup != null)
                {
                    ddpGroup.DefaultValue = grpInspSched.AssetGroup.GroupKey.ToString();
                }
            #endregion

            #region Asset Type

                DropDownBox ddbAssetType = (DropDownBox)this.FindControl("ddbAssetType");
                if (ddbAssetType != null)
                {
                    // Lists the purchased asset types from the AllAssets list. Each item shows the
                    // full display name and carries the numeric asset type as its value, which
                    // OnAssetTypeSelect later parses back to an int.
                    IAssetList assetList = ServerApplication.Resolve<IAssetList>();
                    assetList.ListId = "AllAssets";
                    IAssetTypeCollection assetTypeCol = assetList.CreateAssetTypeList();

                    IEnumerable<IAssetType> purchaseTypes = assetTypeCol.PurchasedAssetTypes;
                    foreach (IAssetType assetType in purchaseTypes)
                    {
                        DropDownItem item = new DropDownItem(assetType.FullDisplayName, assetType.AssetType.ToString(), "");
                        ddbAssetType.AddItem(item);
                    }

                    // A blank item is appended after the purchased types so the list can show no
                    // selection.
                    DropDownItem empty = new DropDownItem("", "", "");
                    ddbAssetType.AddItem(empty);

                    if (ddbAssetType != null)
                    {
                        // Preselects the item whose value is the schedule's current asset type
                        // number.
                        ddbAssetType.DefaultValue = grpInspSched.AssetType.AssetType.ToString();
                    }
                }

            #endregion

            #region Inspection Type
                res += this.SetInspectionType();

            #endregion

            res += base.InitialLoad();
            return res;
        }

        /// <summary>
        /// Maps the schedule's stored inspection type key to its display name. The asset type picks
        /// the inspection type table through its moniker, and a component for that table is loaded
        /// by key. On a hit, its InspectionType text goes into the decorated ebInspType control.
        /// With no decorated name, or no row found, the box is left unchanged. The load result
        /// replaces the initial Success.
        /// </summary>
        private Result SetInspectionType()
        {
            Result res = Result.Success;

            IGroupInspectionSchedule grpInspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);

            string ebInspTypeDecoratedName = GetDecoratedName("ebInspType");
            if (!string.IsNullOrEmpty(ebInspTypeDecoratedName))
            {
                int type = grpInspSched.AssetType.AssetType;
                string tableMoniker = BaseClassUtil.GetAssetInspectionTypeTableMoniker(type, "S");
                IComponent comp = this.NewComponent(tableMoniker, this.CurrentUser);
                comp.SetProperty("InspectionTypeKey", grpInspSched.InspectionType);
                res = comp.LoadByKey();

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
            // Base navigation runs first, then the inspection type name is rebuilt from the
            // schedule's key. The box shows a looked-up name rather than the key itself.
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

        protected override Result SetDefaultValues()
        {
            Result res = base.SetDefaultValues();

            // Registers a new schedule under m_GroupInspSched, which the other rules read back
            // without null checks.
            IGroupInspectionSchedule grpInspSched = (IGroupInspectionSchedule)NewComponent("Welririx.AssetManagement.GroupInspectionSchedule");
            if (grpInspSched != null)
            {                
                CompList.Add(grpInspSched, m_GroupInspSched);
            }

            // The asset type collection is added to CompList only when its load succeeds; a failed
            // load is still reported through the returned result.
            IAssetTypeCollection assetTypes = (IAssetTypeCollection)this.NewComponent("Welririx.AssetManagement.AssetTypeCollection");
            if (assetTypes != null)
            {
                res += assetTypes.Load();

                if (res.IsSuccess)
                {
                    CompList.Add(assetTypes as IComponent, m_AssetTypes);
                }
            }



            return res;
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
        }
        #endregion

       
        #region Asset Type Selected
        public Result OnAssetTypeSelect()
        {
            Result res = Result.Success;

            IGroupInspectionSchedule grpInspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);
            
            // The selected value is the asset type number set in InitialLoad. It is cast to int
            // and stored on the schedule's asset type, so later inspection type lookups use the
            // new type's table.
            string assetType = (string)this.GetControlValue(this.GetDecoratedName("ddbAssetType"));
            
          int value = Converter.CastToInt(assetType);
            
            grpInspSched.AssetType.AssetType = value;

            // The previous inspection type belongs to the old asset type's table, so the box is
            // cleared and a new type must be chosen.
            res += SetControlValue("ebInspType", "");
            
            return res;

        }
        #endregion


        #region Inspection Type Popup
        public Result OnInspectionTypePopup()
        {
            Result res = Result.Success;
           
            
            IGroupInspectionSchedule grpInspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);
            //unpack SourceField deicsion coming from pop-up applet originator
            string controlID = (string)GetControlValue(VContext.SourceID); 
                        
            string childAppletID = "Welririx.AssetManagement.InspectionTypePopupApplet";
            EventDelegate del = new EventDelegate(InspectionTypePopupClosed);
            // The popup gets the schedule's asset type number and the ID of the control that
            // raised the event; its answer comes back through InspectionTypePopupClosed.
            object[] appletParams = new object[] { grpInspSched.AssetType.AssetType, controlID };
            res = this.CallChildApplet(childAppletID, del, appletParams);
            return res;
        }

        /// <summary>
        /// Popup callback that writes the second returned value into the control whose ID contains
        /// ebInspType. With a null array or fewer than two values nothing changes and Success is
        /// returned.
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

        public Result ViewGroupProject()
        {
            IGroupInspectionSchedule grpInspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);
            string childAppletID = "Welririx.AssetManagement.AssetGroupViewerApplet";
            // Opens the group viewer for the schedule's group key with no callback, so nothing
            // here is refreshed when it closes.
            object[] appletParams = new object[] { grpInspSched.AssetGroup.GroupKey  };
            return this.CallChildApplet(childAppletID, null, appletParams);
        }
        

        public override Result DefaultUpdateRule()
        {
            Result res = Result.Success;

            // The checks run only after the page controls validate; otherwise Success is returned
            // unsaved. Each failed check queues a message command and clears validMoveOn instead
            // of stopping, so the user sees every problem at once.
            if (this.ValidatePageControls())
            {
                bool validMoveOn = true;
                IGroupInspectionSchedule grpInspSched = (IGroupInspectionSchedule)CompList.GetByID(m_GroupInspSched);

                grpInspSched.InspectionSource = AssetInspectionSource.DBSource_G;

                if (!grpInspSched.ValidOnWeekday && !grpInspSched.ValidOnWeekend)
                {
                    validMoveOn = false;
                    CmdSetValidationMsg cmd = new CmdSetValidationMsg("gbWorkDayOptions", "At least one of Weekend or Weekday must be selected.");
                    this.Page.AddCommand(cmd);
                }

                // Only the time interval is tested here; a value of zero fails the check.
                if (grpInspSched.TimeInterval == 0)
                {
                    validMoveOn = false;
                    CmdSetValidationMsg cmd = new CmdSetValidationMsg("ebInterval", "Either time interval or usage schedule must be entered.");
                    this.Page.AddCommand(cmd);
                }

                // The typed inspection type name is looked up in the table for the schedule's
                // asset type, and non-system types also narrow the lookup by asset type number. A
                // found row supplies the key stored on the schedule. No data adds an error message
                // and blocks the save.
                string tableMoniker = BaseClassUtil.GetAssetInspectionTypeTableMoniker(grpInspSched.AssetType.AssetType, "S");
                if (tableMoniker != null)
                {
                    IComponent asiComp = this.NewComponent(tableMoniker, this.CurrentUser);
                    string ins = (string)this.GetControlValue("ebInspType");                 
                    asiComp.SetProperty("InspectionType", ins);
                    if (!grpInspSched.AssetType.IsSystemType())
                    {
                        asiComp.SetProperty("AssetType.AssetType", grpInspSched.AssetType.AssetType);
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
                        grpInspSched.InspectionType = insKey;
                    }
                }
          

                // The save happens only when the lookups succeeded and no check failed. After a
                // successful save, res is replaced by the result of queuing the update-success
                // command.
                if (res.IsSuccess)
                {
                    if (validMoveOn)
                    {
                        res += grpInspSched.UpdateGroupInspSchedule();
                        if (res.IsSuccess)
                        {
                            res = this.Page.AddCommand(new CmdUpdateRecordSuccess());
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
    }
}
