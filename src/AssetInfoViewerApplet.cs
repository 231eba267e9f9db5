/*
 * Shows one asset, read by its key, in a child view. SetDefaultValues registers the asset
 * component under the ID in m_Asset, and InitView loads it by key and opens the page. InitialLoad
 * sets the header, and FinishRule closes the view.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.AssetManagement
{
    /// <summary>Shows one asset.</summary>
    public class AssetInfoViewerApplet : ChildVisualApplet
    {
        #region Fields
        private const string m_Asset = "Asset";
        #endregion Fields

        #region Properties
        protected override string PageUrl
        {
            get { return PagePath + "/AssetInfoViewer.aspx"; }
        }
        #endregion Properties

        #region Public Methods
        public Result InitView(int assetKey)
        {
            IAsset asset = (IAsset)CompList.GetByID(m_Asset);
            asset.AssetKey = assetKey;
            // When no asset has this key, a message box is shown and the page still opens. The
            // NoDataFound result is returned combined with SetViewPage's result.
            Result result = asset.LoadByKey();
            if (result.IsNoDataFound)
                OpenMessageBox("The asset was not found.");
            return result + SetViewPage(PageUrl);
        }
        #endregion Public Methods

        #region Protected Methods
        protected override Result SetDefaultValues()
        {
            Result result = base.SetDefaultValues();
            CompList.Add(NewComponent<IAsset>(), m_Asset);
            return result;
        }

        protected override Result InitialLoad()
        {
            Page.HeaderTitle = "Asset";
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
