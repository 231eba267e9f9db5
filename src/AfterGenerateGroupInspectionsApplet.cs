/*
 * Shows the outcome of group inspection generation in a 600 by 400 window. InitView stores the
 * generated rows as the "gridInfo" state value and opens the page. InitialLoad runs when the page
 * loads: it fills the page's grid from that table, sets a summary label, and warns when some
 * groups had expired assets. The expired-asset count travels between requests through
 * SaveStateSettings and RetrieveStateSettings under the "iGIWithExpiredAssets" key, and
 * CleanUpStateSettings clears both keys. OnClickOK closes the modal view.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data;
using AssetMgmt = Welririx.AssetManagement;
using UIControls = Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement
{
    /// <summary>
    /// Summary description for AfterGenerateGroupInspectionsApplet.
    /// </summary>
    public class AfterGenerateGroupInspectionsApplet : Welririx.UI.Web.ChildVisualApplet
    {
        /// <summary>
        /// Number of groups reported with expired assets, where zero means no warning is shown.
        /// Only the two-argument InitView sets it.
        /// </summary>
        private int iGroupsWithExpiredAssets = 0;

        protected override string PageUrl
        {
            get { return PagePath + "/AfterGenerateGroupInspections.aspx"; }
        }

        #region State Settings methods

        /// <summary>
        /// Saves the state settings.
        /// </summary>
        protected override void SaveStateSettings()
        {
            base.SaveStateSettings();
            
            // This key must match the one read in RetrieveStateSettings and cleared in
            // CleanUpStateSettings.
            this.SaveStateValue("iGIWithExpiredAssets", this.iGroupsWithExpiredAssets);
        }

        /// <summary>
        /// Retrieves the state settings.
        /// </summary>
        /// <returns>Result</returns>
        protected override Result RetrieveStateSettings()
        {
            Result result = new Result();
            
            this.iGroupsWithExpiredAssets = this.GetStateValue<Int32>("iGIWithExpiredAssets");
            result += base.RetrieveStateSettings();

            return result;
        }

        /// <summary>
        /// Cleans up state settings
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue("iGIWithExpiredAssets");
            this.ClearStateValue("gridInfo");
        }

        #endregion


        #region UI Methods

        /// <summary>
        /// Displays all generated Group Inspections
        /// </summary>
        /// <param name="gridInfo"></param>
        /// <returns>Welririx.Core.Result</returns>
        public Result InitView(System.Data.DataTable gridInfo)
        {
            // The table is stored before the window opens so InitialLoad can read it back from
            // state. The expired-asset count keeps whatever value the field already held.
            this.SaveStateValue("gridInfo", gridInfo);
            return OpenWindow(this.PageUrl, 600, 400);
        }

        /// <summary>
        ///  Displays all generated Group Inspections
        /// </summary>
        /// <param name="gridInfo"></param>
        /// <param name="iGIWithExpiredAssets"></param>
        /// <returns>Welririx.Core.Result</returns>
        public Result InitView(System.Data.DataTable gridInfo, Int32 iGIWithExpiredAssets)
        {
            this.SaveStateValue("gridInfo", gridInfo);
            // The count is kept in the field rather than saved directly, and SaveStateSettings
            // writes the field to state under "iGIWithExpiredAssets".
            this.iGroupsWithExpiredAssets = iGIWithExpiredAssets; 
            return OpenWindow(this.PageUrl, 600, 400);
        }

        /// <summary>
        /// Loads the configured values for the applet.
        /// </summary>
        /// <returns>Result success</returns>
        protected override Result InitialLoad()
        {
            // The cast relies on the applet's page being AfterGenerateGroupInspections, which
            // exposes its grid through inspGrid.
            UIControls.Grid inspGrid = (this.Page as AfterGenerateGroupInspections).inspGrid;
            DataTable gridInfo = (DataTable)GetStateValue("gridInfo");

            if (gridInfo != null)
            {
                inspGrid.AddData(gridInfo);

                // The label is set only when the current view is this page. An empty table yields
                // the "No group inspections" text, while a table with 3 rows gets the list
                // heading.
                if (this.Page.ViewPage == "AfterGenerateGroupInspections.aspx")
                {
                    UIControls.Label lbInspGenMsg = (UIControls.Label)FindControl("lbInspGenMsg");
                    if (lbInspGenMsg != null)
                    {
                        if (gridInfo.Rows.Count > 0)
                            lbInspGenMsg.Text = "The following group inspections were generated:";
                        else
                            lbInspGenMsg.Text = "No group inspections were generated.";
                    }
                }
            }

            // For a count of 2, the localized message "GroupInspectionHasExpiredAsset" is loaded
            // with "2" as its single substitution argument and shown in a message box.
            if (iGroupsWithExpiredAssets > 0)
            {
                String sMessageId = "GroupInspectionHasExpiredAsset";
                String[] s = new String[1];
                s[0] = iGroupsWithExpiredAssets.ToString();
                this.OpenMessageBox(this.LoadLocalString(sMessageId, s));
            }

            return base.InitialLoad();
        }
        #endregion

        #region Applet Events
        /// <summary>
        /// This applet event closes the window.
        /// </summary>
        /// <returns>Result success</returns>
        public Result OnClickOK()
        {
            return CloseModalView(true);
        }
        #endregion
    }
}
