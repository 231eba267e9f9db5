/*
 * Search applet for group inspection schedules. It limits the search to schedules whose inspection
 * source is "S". Before the grid draws, it turns the source, inspection type and reschedule codes
 * into readable text. A preset asset type is kept in state by the three state overrides and
 * selected in the asset type drop-down on first load. Generating is two steps:
 * GenerateGroupInspections opens a due-date dialog, and its close callback walks the selected grid
 * rows, skips any schedule whose group holds an expired asset, and opens a summary applet with the
 * shared table and the skipped count.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Data;
using System.Data.OleDb;

using Microsoft.VisualBasic;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Utils;
using Welririx.Core.Business;
using Welririx.Core.Reference;
using Welririx.Core.Security;
using Welririx.Core.WorkflowServices;
using Welririx.Core.SystemCache;
using Welririx.Core.CompatibilityService;

using Welririx.Module.Twf.Business;
using Welririx.Module.Twf.Events.Business;
using Welririx.Module.Twf.Sys.Base;

using Welririx.Search;

using Welririx.Resources;
using Welririx.AreaTypes;
using Welririx.AddressApplet;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
namespace Welririx.AssetManagement
{
    public class LookupGroupInspectionScheduleApplet : Welririx.Search.SearchApplet
    {
        protected const string m_AssetTypes = "AssetTypes";
        /// <summary>
        /// Asset type code to preselect in the drop-down. Empty means no preselection. It is saved
        /// and restored in state under "_AssetType".
        /// </summary>
        protected string m_AssetType = "";

        #region "Search"

        protected override void SaveStateSettings(bool final)
        {
            SaveStateValue("_AssetType", m_AssetType);
            base.SaveStateSettings(final);
        }
        protected override Result RetrieveStateSettings()
        {
            // Restores the value written by SaveStateSettings, so the preset survives from one
            // request to the next.
            m_AssetType = GetStateValue("_AssetType").ToString();
            return base.RetrieveStateSettings();
        }
        protected override void CleanUpStateSettings()
        {
            ClearStateValue("_AssetType");
            base.CleanUpStateSettings();
        }


        public override Result InitView()
        {
            // Reset so a plain open selects the blank drop-down entry instead of a type left over
            // from an earlier view.
            m_AssetType = "";
            return InitView(false, PagePath + "/" + "LookupGroupInspectionSchedule.ascx");
        }

        /// <summary>
        /// Overload for callers that preset an asset type. The value is only applied in
        /// InitialLoad, so it must match the value of a drop-down item, which is a numeric asset
        /// type code.
        /// </summary>
        public Result InitView(string AssetType)
        {
            m_AssetType = AssetType;
            return InitView(false, PagePath + "/" + "LookupGroupInspectionSchedule.ascx");
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            //UC-00059293- Asset Manager displays asset type of AllAssets in Search screen for group inspection schedule.  Problem caused by labels being set to yes, resulting in usage of non-purchased data from translation tables.

            DropDownBox dwAssetTypes = (DropDownBox)(FindControl("SearchCombo_ddbAssetType"));
            if (dwAssetTypes != null)
            {
                IAssetList _AssetTypeList;
                _AssetTypeList = ServerApplication.Resolve<IAssetList>();
                // Only purchased types from this list are added. Each item shows the type's full
                // display name and uses its numeric type code as the value.
                _AssetTypeList.ListId = "AllAssets";
                IAssetTypeCollection _assetTypes;
                _assetTypes = _AssetTypeList.CreateAssetTypeList();

                IEnumerable<IAssetType> _typeList = _assetTypes.PurchasedAssetTypes;

                foreach (IAssetType _assettype in _typeList)
                {

                    DropDownItem _dwItem;
                    _dwItem = new DropDownItem(_assettype.FullDisplayName, _assettype.AssetType.ToString(), "");
                    dwAssetTypes.AddItem(_dwItem);
                }

                //add blank row
                DropDownItem _dwBlankItem = new DropDownItem("", "", "");
                // The blank row goes last. Its empty value is what the selection falls back to
                // when no usable preset exists.
                dwAssetTypes.AddItem(_dwBlankItem);

                // For example, "5" selects the item with value 5, while "", null or "1" all select
                // the blank row.
                if (((m_AssetType != null) &&
                    (m_AssetType.Length > 0)) &&
                    (m_AssetType != "1"))      //all asset types
                    dwAssetTypes.SelectedValue = m_AssetType;
                else
                    dwAssetTypes.SelectedValue = "";
            }
            // The base load runs after the drop-down is filled and its selection set.
            result = base.InitialLoad();

            return result;
        }

        public override Result PerformSearch()
        {
            Result _result = Result.Success;
            DBOperativeCollection _operations = new DBOperativeCollection();
            string _tableName = "AssetManagement";
            string _fieldName = "GroupInspectionSchedule.InspectionSource";

            // Only rows whose inspection source equals "S" are returned.
            _operations.Add(new IDOperativeByCommonID(_tableName, _fieldName, ComparisonOperator.EQ, "S"));


            _result += PerformSearch(_operations, false);

            return _result;
        }

        protected override Result LoadGridData(Welririx.Core.Data.Paging.DataTablePager table,
            GridState gdState)
        {
            Result _result = Result.Success;

            foreach (DataRow dr in table.Rows)
            {
                // Only rows whose source is "s" or "S" are rewritten. Other rows reach the grid
                // with their raw codes.
                string _cmpSource = (string)(dr["INSPSOURCE"]);
                //we show whatever is the the inspeciton source name instead of the code.
                if (_cmpSource.ToUpper() == "S")
                {
                    dr["INSPSOURCE"] = "Service";
                    //get inspection type
                    //we don't need to reduce db access in this case. because, there are unique.
                    Int32 _inspTypeKey = ((IReadOnlyComponent)base.CurrentUser).GetProvider().GetInt(dr["INSPTYPE"]);
                    Int32 _compType = ((IReadOnlyComponent)base.CurrentUser).GetProvider().GetInt(dr["COMPTYPE"]);

                    //load the asset inspection type.
                    string moniker = BaseClassUtil.GetAssetInspectionTypeTableMoniker(_compType, _cmpSource);
                    // One component load per row. The table moniker depends on both the row's
                    // asset type and its source.
                    IComponent _assetInspectionType = base.NewComponent(moniker, CurrentUser);
                    _assetInspectionType.SetProperty("InspectionTypeKey", _inspTypeKey);
                    _result = _assetInspectionType.LoadByKey();
                    // A failed load ends the row loop and leaves the remaining rows unconverted.
                    // The base grid load still runs, and its result is added to the failure.
                    if (_result.IsSuccess == false)
                        break;
                    // The ADDBY column is reused to show the inspection type text. It is blank
                    // when no record matches the key.
                    if (_result.IsNoDataFound == false)
                    {
                        string currvalue = _assetInspectionType.GetProperty("InspectionType").ToString();
                        dr["ADDBY"] = currvalue;
                    }
                    else
                        dr["ADDBY"] = "";

                    string _reSchedBy = (string)(dr["RESCHEDBY"]);
                    // Only "C" and "S", in either case, are mapped to text. Any other code is
                    // written back unchanged.
                    if (_reSchedBy.ToUpper() == "C")
                    {
                        _reSchedBy = "Completion Date";
                    }
                    else if (_reSchedBy.ToUpper() == "S")
                    {
                        _reSchedBy = "Scheduled Date";
                    }
                    dr["RESCHEDBY"] = _reSchedBy;
                }
            }
            _result += base.LoadGridData(table, gdState);
            return _result;
        }

        public Result GenerateGroupInspections()
        {
            Result _result = Result.Success;
            GridState gdSelection;
            gdSelection = (GridState)GetControlValueContaining("gdSearch");
            // With no selected row, the due-date dialog is not opened and a message is shown
            // instead.
            if (gdSelection.SelectedRows.Count > 0)
            {
                // The dialog's close calls OnCloseGroupInspectionDueDateApplet, which reads the
                // selection from the grid again.
                _result += base.CallChildApplet("Welririx.AssetManagement.GroupInspectionDueDateApplet",
                    new EventDelegate(OnCloseGroupInspectionDueDateApplet));
            }
            else
                _result += OpenMessageBox("Search for, and select at least one Group Inspection Schedule for which to generate group inspections.");
            return _result;
        }

        /// <summary>
        /// This is the callback from the due-date dialog. retParams[0] must be a DateTime,
        /// otherwise nothing is generated and the follow-up applet does not open.
        /// An empty retParams would throw.
        /// </summary>
        public Result OnCloseGroupInspectionDueDateApplet(params object[] retParams)
        {
            Result _result = Result.Success;
            bool _assetExpired = false;
            int _ctAssetsExpired = 0;

            DataTable dtGrpInspScheds;
            // One table is shared by all selected schedules. Each generate call receives it by ref
            // and adds to it, and the whole table goes to the summary applet.
            dtGrpInspScheds = new DataTable();

            IGroupInspectionSchedule _GroupInspSched;
            // A single component is reused for every selected row. Clear runs before each key is
            // set, so no values carry over from the previous schedule.
            _GroupInspSched = (IGroupInspectionSchedule)NewComponent("Welririx.AssetManagement.GroupInspectionSchedule");

            if (retParams[0] is DateTime)
            {
                DateTime dueDate = (DateTime)retParams[0];
                GridState gdSelection;
                gdSelection = (GridState)GetControlValueContaining("gdSearch");

                foreach (GridState.GridRow row in gdSelection.SelectedRows)
                {
                    int groupInspSchedKey = Converter.CastToInt(row.Cells["GroupInspectionSchedule.GroupInspectionScheduleKey"].Value);

                    // The flag is reset per schedule, so one expired group does not cause later
                    // schedules to be skipped.
                    _assetExpired = false;
                    _GroupInspSched.Clear();
                    _GroupInspSched.GroupInspectionScheduleKey = groupInspSchedKey;
                    // The load result is added to the running result, which later decides whether
                    // the summary opens.
                    _result += _GroupInspSched.LoadByKey();

                    //If any assets in the group are expired, then skip generating for this schedule
                    foreach (IAssetGroupItem _assetInGrp in _GroupInspSched.AssetGroup.GroupAssets)
                    {
                        // An asset counts as expired when its expiry date is set (later than the
                        // null default) and falls before today. For example, an expiry of
                        // yesterday skips the schedule, while an expiry of today or no expiry date
                        // does not.
                        if (_assetInGrp.Asset.ExpireDate > NullDefault.DateTimeDefault
                         && _assetInGrp.Asset.ExpireDate < ServerApplication.GetDateToday())
                            _assetExpired = true;
                    }

                    if (_assetExpired == false)
                    {
                        // Generates for this schedule and adds its rows to the shared table.
                        _result += _GroupInspSched.GenerateGroupInspections(groupInspSchedKey, dueDate, CurrentUser, ref dtGrpInspScheds);
                    }
                    else
                        _ctAssetsExpired += 1;

                }
            }

            // Any failure, or a missing due date, suppresses the summary. A zero time interval
            // result is replaced by a localized message.
            if (_result.IsSuccess && retParams[0] is DateTime)
                _result += CallChildApplet("Welririx.AssetManagement.AfterGenerateGroupInspectionsApplet", null,
                    dtGrpInspScheds, _ctAssetsExpired);
            else
                if (_result.Code == ScheduleBase.TIME_INTERVAL_ZERO)
            {
                // The text starts as the resource key. LoadLocalString replaces it through the ref
                // argument with the localized message.
                string text = "UsageTimeIntervalCannotBeZero";
                // This assignment replaces the zero-interval error with the localization result,
                // so the caller does not receive that error code.
                _result = LoadLocalString(ref text, "UsageTimeIntervalCannotBeZero");
                OpenMessageBox(text);
            }
            return _result;
        }
        #endregion
    }
}
