/*
 * Code-behind for the group inspection schedule viewer page. It declares the server controls that
 * GroupInspectionScheduleInfoViewerApplet reads and writes by ID, such as the inspection type box,
 * asset type list, interval, cycle dates and work-day options. The page holds no logic of its own:
 * OnInit only hooks an empty Page_Load, and loading, navigation and saving all happen in the
 * applet.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.UI.Web.Controls;


namespace Welririx.AssetManagement
{
    /// <summary>
    /// Summary description for GroupInspectionScheduleInfoViewer.
    /// </summary>
    public partial class GroupInspectionScheduleInfoViewer : Welririx.UI.Web.Controls.InfoViewerPage
    {
        /// <summary>
        /// Field names match the control IDs that the applet passes to FindControl,
        /// GetDecoratedName and SetControlValue, so renaming a field or its markup ID breaks those
        /// lookups.
        /// </summary>
        protected Welririx.UI.Web.Controls.DropDownBox ddbInspSource;
        protected Welririx.UI.Web.Controls.EditBox ebInspType;
        protected Welririx.UI.Web.Controls.EditBox ebAssetGroup;
        protected Welririx.UI.Web.Controls.DropDownBox ddbAssetType;

        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA1;
        protected Welririx.UI.Web.Controls.CheckBox cbOnHold;
        protected Welririx.UI.Web.Controls.DropDownBox ddbResched;
        protected Welririx.UI.Web.Controls.DropDownBox ddbSchedType;
        protected Welririx.UI.Web.Controls.EditBox ebInterval;
        protected Welririx.UI.Web.Controls.EditBox ebNextSched;
        protected Welririx.UI.Web.Controls.EditBox ebCycleFrom;
        protected Welririx.UI.Web.Controls.EditBox ebCycleTo;
        protected Welririx.UI.Web.Controls.Label lblCalcNext;
        protected Welririx.UI.Web.Controls.CheckBox cbWeekdays;
        protected Welririx.UI.Web.Controls.CheckBox ebWeekends;
        protected Welririx.UI.Web.Controls.CheckBox cbHolidays;
        protected Welririx.UI.Web.Controls.CheckBox cbEndOfMonth;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA3;
        protected Welririx.UI.Web.Controls.NavigationBar nbGroupInspSched;
        protected Welririx.UI.Web.Controls.EditBox EditBox3;
        protected Welririx.UI.Web.Controls.EditBox EditBox4;
        protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA2;
        protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA4;

        /// <summary>
        /// Left empty because the applet fills the controls, so the page does no work of its own on
        /// load.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {

        }

        protected override void OnInit(EventArgs e)
        {
            // The Load handler is wired before base.OnInit raises Init, so Page_Load is attached
            // well before the page reaches its Load stage.
            InitializeComponent();
            base.OnInit(e);
        }

        #region Web Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
