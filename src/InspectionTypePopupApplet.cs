/*
 * A popup that lists the inspection types of one asset type for the user to pick from. InitView
 * stores the asset-type code in view state, and InitialLoad reads it back to query the types and
 * fill the grid. OnPick reloads the chosen type and closes the view, passing its key and name.
 * FinishRule closes without a pick.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement
{
    /// <summary>
    /// Lists the inspection types of an asset type; a pick closes it with the type's key and name.
    /// </summary>
    public class InspectionTypePopupApplet : ChildVisualApplet
    {
        #region Properties
        protected override string PageUrl
        {
            get { return PagePath + "/InspectionTypePopup.aspx"; }
        }
        #endregion Properties

        #region Public Methods
        public Result InitView(int assetType, string controlName)
        {
            // InitialLoad reads the code from state, not from this argument.
            SaveStateValue("AssetType", assetType);
            return SetViewPage(PageUrl);
        }
        #endregion Public Methods

        #region Protected Methods
        protected override Result InitialLoad()
        {
            Page.HeaderTitle = "Select Inspection Type";
            DBOperativeCollection filter = new DBOperativeCollection();
            filter.Add(new IDOperativeByCommonID("AssetManagement", "AssetInspectionType.AssetType", ComparisonOperator.EQ, GetStateValue<int>("AssetType")));
            AssetInspectionTypeCollection types = new AssetInspectionTypeCollection();
            Result result = types.Load(filter);

            // The grid is filled even when nothing was found, so it shows empty alongside the
            // message. The load result is used only for that message and is not returned.
            DataTable table = new DataTable();
            table.Columns.Add("gcInspTypeKey", typeof(int));
            table.Columns.Add("gcInspType", typeof(string));
            foreach (AssetInspectionType type in types)
                table.Rows.Add(type.InspectionTypeKey, type.InspectionType);
            ((Grid)FindControl("gdInspTypes")).AddData(table);
            if (result.IsNoDataFound)
                OpenMessageBox("This asset type has no inspection types.");
            return base.InitialLoad();
        }
        #endregion Protected Methods

        #region Event Handlers
        public Result OnPick(string inspectionTypeKey)
        {
            AssetInspectionType type = new AssetInspectionType();
            type.InspectionTypeKey = Converter.CastToInt(inspectionTypeKey);
            Result result = type.LoadByKey();
            // When the key is not found, the view stays open and the NoDataFound result is
            // returned.
            if (!result.IsNoDataFound)
                result += CloseView(true, type.InspectionTypeKey, type.InspectionType);
            return result;
        }

        public Result FinishRule()
        {
            return CloseView(false);
        }
        #endregion Event Handlers
    }
}
