/*
 * Shows one asset group and a grid of its assets in a child view. SetDefaultValues registers an
 * asset-group component under a fixed ID. InitView sets the group key on that component, loads it
 * and opens the page, and InitialLoad reads the same component to fill the grid. SetDefaultValues
 * must therefore have run before InitView. FinishRule closes the view.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement
{
    /// <summary>Shows an asset group and its assets.</summary>
    public class AssetGroupViewerApplet : ChildVisualApplet
    {
        #region Fields
        /// <summary>
        /// Component-list ID that SetDefaultValues, InitView and InitialLoad all use to reach the
        /// same group object.
        /// </summary>
        private const string m_AssetGroup = "AssetGroup";
        #endregion Fields

        #region Properties
        protected override string PageUrl
        {
            get { return PagePath + "/AssetGroupViewer.aspx"; }
        }
        #endregion Properties

        #region Public Methods
        public Result InitView(int groupKey)
        {
            IAssetGroup group = (IAssetGroup)CompList.GetByID(m_AssetGroup);
            group.GroupKey = groupKey;
            Result result = group.Load();
            // A missing group still opens the page. The message box tells the user, and the
            // NoDataFound result is returned combined with the page result.
            if (result.IsNoDataFound)
                OpenMessageBox("The asset group was not found.");
            return result + SetViewPage(PageUrl);
        }
        #endregion Public Methods

        #region Protected Methods
        protected override Result SetDefaultValues()
        {
            Result result = base.SetDefaultValues();
            CompList.Add(NewComponent<IAssetGroup>(), m_AssetGroup);
            return result;
        }

        protected override Result InitialLoad()
        {
            Page.HeaderTitle = "Asset Group";
            IAssetGroup group = (IAssetGroup)CompList.GetByID(m_AssetGroup);
            DataTable table = new DataTable();
            table.Columns.Add("gcAssetID", typeof(string));
            table.Columns.Add("gcAssetType", typeof(string));
            table.Columns.Add("gcExpireDate", typeof(DateTime));
            // GroupAssets runs a fresh query, each item reads its asset, and FullDisplayName can
            // read the asset type's row, so one grid row may cost several reads.
            foreach (IAssetGroupItem item in group.GroupAssets)
                table.Rows.Add(item.Asset.GetFormattedAssetID(), item.Asset.AssetType.FullDisplayName, item.Asset.ExpireDate);
            ((Grid)FindControl("gdGroupAssets")).AddData(table);
            return base.InitialLoad();
        }
        #endregion Protected Methods

        #region Finish Rule
        public Result FinishRule()
        {
            return CloseView(true);
        }
        #endregion Finish Rule
    }
}
