/*
 * Search applet for inspection schedules on single assets. The search is limited to inspection
 * source "S". Each matching row is rewritten before display with readable source, inspection type
 * and reschedule text, plus the asset's formatted ID. The state keys "AssetAppletMoniker" and
 * "AssetTypeCode" carry an optional preset asset type from InitView to InitialLoad, which pushes
 * it into the asset control. GenerateInspections opens a due-date dialog, and its close callback
 * generates inspections for each selected row into one table before opening the summary applet.
 */
using System;
using System.Data;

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
    public class LookupInspectionScheduleApplet : Welririx.Search.SearchApplet
    {
        #region "Search"
        public override Result InitView()
        {
            //clears filter values
            SaveStateValue("AssetAppletMoniker", "");
            // The moniker is stored empty, so InitialLoad skips presetting the asset control even
            // though a type code is stored.
            SaveStateValue("AssetTypeCode", "1");
            return InitView(false, PagePath + "/" + "LookupInspectionSchedule.ascx");
        }

        /// <summary>
        /// Initialize view for asset lookup. Used by sewers, water, road, and storm drain
        /// lookup applets. The lookup screen's Asset Control is preset to filter values.
        /// </summary>
        /// <param name="assetType"></param>
        /// <returns></returns>
        public override Result InitView(object assetType)
        {
            Result result = Result.Success;

            // The type component is created only to get the applet moniker for the given code. A
            // non-empty moniker is what later turns on the preset.
            IAssetType _assettype = NewComponent<IAssetType>();
            _assettype.AssetType = Converter.CastToInt(assetType);

            SaveStateValue("AssetAppletMoniker", _assettype.AppletMoniker);
            // Stored as text. InitialLoad converts it back to an int for the control and writes
            // the text into the control's type code box.
            SaveStateValue("AssetTypeCode", assetType.ToString());
            result = InitView(false, PagePath + "/" + "LookupInspectionSchedule.ascx");

            return result;
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // Both preset keys are cleared so a later view does not inherit the asset type.
            ClearStateValue("AssetAppletMoniker");
            ClearStateValue("AssetTypeCode");
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            //init Asset Control on this page
            result = base.InitialLoad();

            string assetType = (string)GetStateValue("AssetTypeCode");

            string moniker = (string)GetStateValue("AssetAppletMoniker");
            // Only a non-empty moniker triggers the preset. The default view leaves the asset
            // control as the base load set it.
            if ((moniker != null) && (moniker.Length > 0))
            {
                AssetControl acAsset = (AssetControl)(FindControl("acAsset"));

                if (acAsset != null)
                {
                    acAsset.AssetTypeValue = Converter.CastToInt(assetType);

                    foreach (System.Web.UI.Control c in acAsset.Controls)
                    {
                        // The type code edit box inside the asset control is found by the ID
                        // fragment "typecodeEB". Only the first match is set.
                        if (c.ID.IndexOf("typecodeEB") >= 0)
                        {
                            EditBox eb = (EditBox)c;
                            eb.Text = assetType.ToString();
                            break;
                        }
                    }
                }
            }

            return result;
        }

        public override Result PerformSearch()
        {
            Result _result = Result.Success;
            DBOperativeCollection _operations = new DBOperativeCollection();
            string _tableName = "AssetManagement";
            string _fieldName = "InspectionSchedule.InspectionSource";

            // Only schedules whose inspection source equals "S" are returned.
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
                // Only rows with source "s" or "S" are rewritten. Other rows keep their raw codes.
                string _cmpSource = (string)(dr["INSPSOURCE"]);
                //we show whatever is the the inspection source name instead of the code.
                if (_cmpSource.ToUpper() == "S")
                {
                    dr["INSPSOURCE"] = "Service";

                    //get inspection type
                    //we don't need to reduce db access in this case. because, there are unique.
                    Int32 _inspTypeKey = ((IReadOnlyComponent)base.CurrentUser).GetProvider().GetInt(dr["INSPTYPE"]);
                    Int32 _compType = ((IReadOnlyComponent)base.CurrentUser).GetProvider().GetInt(dr["COMPTYPE"]);

                    //load the asset inspection type.
                    string moniker = BaseClassUtil.GetAssetInspectionTypeTableMoniker(_compType, _cmpSource);
                    IComponent _assetInspectionType = base.NewComponent( moniker, CurrentUser);
                    _assetInspectionType.SetProperty("InspectionTypeKey", _inspTypeKey);
                    // This is an assignment, so results from earlier rows are dropped. Only the
                    // last processed row's loads, plus the base grid load, reach the returned
                    // result.
                    _result = _assetInspectionType.LoadByKey();
                    // A failed type load ends the loop, so later rows keep their codes and get no
                    // asset ID. The base grid load still runs.
                    if (_result.IsSuccess == false)
                        break;
                    // ADDBY shows the inspection type text, and is blank when no record matches.
                    if (_result.IsNoDataFound == false)
                    {
                        string sTypeDescription = _assetInspectionType.GetProperty("InspectionType").ToString();
                            
                        dr["ADDBY"] = sTypeDescription; 
                    }
                    else
                        dr["ADDBY"] = ""; 

                    string _reSchedBy = (string)(dr["RESCHEDBY"]);
                    // Only "C" and "S", in either case, are mapped to text. Other codes are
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

                    //CSDY00001441 - Sprint 8.4: In Inspection Schedule Search (Directly from Asset Manager) Asset ID column is not populated for all code type.
                    int _compKey = Converter.CastToInt(dr["COMPKEY"]);

                    // A new asset component is created for each row so the asset ID column can be
                    // filled from its key.
                    IAsset tmpAsset = NewComponent<IAsset>();
                    tmpAsset.AssetKey = _compKey;

                    // The asset's own result decides the asset ID column. It is added to the
                    // result assigned on the inspection type load, so a failure here also affects
                    // the value LoadGridData returns.
                    Result _assetResult = tmpAsset.LoadByKey();
                    _result += _assetResult;
                    
                    // UNITID is written only when the asset load succeeded and found a record.
                    // Otherwise the column keeps its original value.
                    if (_assetResult.IsSuccess && _assetResult.IsNoDataFound == false)
                        dr["UNITID"] = tmpAsset.GetFormattedAssetID();
                }
            }
            _result += base.LoadGridData(table, gdState);
            return _result;
        }

        public Result GenerateInspections()
        {
            Result _result = Result.Success;
            GridState gdSelection;
            gdSelection = (GridState)GetControlValueContaining("gdSearch");
            // With no selected row, the dialog is not opened and a message is shown instead.
            if (gdSelection.SelectedRows.Count > 0)
            {
                _result += base.CallChildApplet("Welririx.AssetManagement.InspectionDueDateApplet",
                    new EventDelegate(OnCloseInspectionDueDateApplet));
            }
            else
                _result += OpenMessageBox("Search for, and select at least one Inspection Schedule for which to generate inspections.");
            return _result;
        }

        /// <summary>
        /// Each selected schedule generates into the shared table. A failed generation does not
        /// stop the loop, but it does suppress the follow-up applet, as does a missing due date.
        /// </summary>
        public Result OnCloseInspectionDueDateApplet(params object[] retParams)
        {
            Result _result = Result.Success;
            // One table is shared by every selected schedule. Each generate call receives it by
            // ref and adds to it.
            DataTable _inspScheds = new DataTable();
            IInspectionSchedule _inspSched;
            // A single component serves all rows. The key for each row is passed directly to
            // GenerateInspections.
            _inspSched = (IInspectionSchedule)NewComponent("Welririx.AssetManagement.InspectionSchedule");
            if (retParams[0] is DateTime)
            {
                DateTime dueDate = (DateTime)retParams[0];

                GridState gdSelection;
                gdSelection = (GridState)GetControlValueContaining("gdSearch");

                foreach (GridState.GridRow row in gdSelection.SelectedRows)
                {
                    int schedKey = Converter.CastToInt(row.Cells["InspectionSchedule.InspectionScheduleKey"].Value);
                    // Results accumulate, so the loop goes on after a failed row. Any failure
                    // still keeps the summary applet from opening.
                    _result += _inspSched.GenerateInspections(schedKey, dueDate, CurrentUser, ref _inspScheds);
                }

            }
            if (_result.IsSuccess && retParams[0] is DateTime)
                _result += CallChildApplet("Welririx.AssetManagement.AfterGenerateInspectionsApplet", null,
                    _inspScheds);
            else
                if (_result.Code == ScheduleBase.TIME_INTERVAL_ZERO)
            {
                string text = "UsageTimeIntervalCannotBeZero";
                // The localization result replaces the zero-interval error, so the caller does not
                // receive that error code.
                _result = LoadLocalString(ref text, "UsageTimeIntervalCannotBeZero");
                OpenMessageBox(text);
            }
            return _result;
        }

        public Result OnGridZoom(string assetViewerParams)
        {
            Result result = Result.Success;
            // The zoom value arrives as text and is converted to an int key before the asset
            // viewer opens.
            result += (OpenApplet("Welririx.AssetManagement.AssetInfoViewerApplet", 
                Converter.CastToInt(assetViewerParams), true));
            return result;
        }
        #endregion
    }
}
