/*
 * Code-behind for the single-asset inspection schedule viewer page. It declares the server
 * controls that InspectionScheduleInfoViewerApplet reads and writes by ID, including the asset
 * control, inspection type, usage reschedule value, unit of measure, cycle fields and the work-day
 * options group. InitializeComponent attaches the Load handler and three TextChanged handlers. All
 * of those handlers are empty, so the page itself changes nothing, and loading, validation and
 * saving happen in the applet.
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
    /// Summary description for InspectionScheduleInfoViewer.
    /// </summary>
    public partial class InspectionScheduleInfoViewer : Welririx.UI.Web.Controls.InfoViewerPage
    {
        protected Welririx.UI.Web.Controls.AssetControl acAsset;
        protected Welririx.UI.Web.Controls.DropDownBox ddbInspSource;
        protected Welririx.UI.Web.Controls.EditBox ebInspType;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA1;
        protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
        protected Welririx.UI.Web.Controls.EditBox ebResponsibility;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA2;
        protected Welririx.UI.Web.Controls.DropDownBox ddbResched;
        protected Welririx.UI.Web.Controls.EditBox ebCycleFrom;
        protected Welririx.UI.Web.Controls.EditBox ebCycleTo;
        protected Welririx.UI.Web.Controls.NavigationBar nbInspSched;
        /// <summary>
        /// gbWorkDayOptions is the ID the applet targets with its weekday-or-weekend validation
        /// message.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox gbWorkDayOptions;
        protected Welririx.UI.Web.Controls.Label Label1;
        protected Welririx.UI.Web.Controls.CheckBox cbWeekdays;
        protected Welririx.UI.Web.Controls.CheckBox cbHolidays;
        protected Welririx.UI.Web.Controls.DropDownBox ddpSchedType;
        protected Welririx.UI.Web.Controls.EditBox ebInterval;
        protected Welririx.UI.Web.Controls.EditBox ebNextSched;
        protected Welririx.UI.Web.Controls.EditBox ebLastCompleted;
        protected Welririx.UI.Web.Controls.CheckBox cbWeekends;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA3;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA5;
        protected Welririx.UI.Web.Controls.HTMLComments HTMLComments2;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA4;
        protected Welririx.UI.Web.Controls.GroupArea GroupArea7;
        /// <summary>
        /// The applet enables, disables or fills ebReschedByUsageValue and ebUsageUOM depending on
        /// whether the asset type counts as usage equipment.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebReschedByUsageValue;
        protected Welririx.Property.AddressControl AddressControl1;
        protected Welririx.UI.Web.Controls.EditBox ebUsageUOM;
        protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
        protected Welririx.UI.Web.Controls.CheckBox cbEndOfMonth;

        private void Page_Load(object sender, System.EventArgs e)
        {

        }

        protected override void OnInit(EventArgs e)
        {
            // Handlers are attached before base.OnInit runs, so they are in place before the page
            // reaches Load and its postback change events.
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
            this.ebInspType.TextChanged += new System.EventHandler(this.ebInspType_TextChanged);
            this.ebResponsibility.TextChanged += new System.EventHandler(this.ebResponsibility_TextChanged);
            this.ebCycleFrom.TextChanged += new System.EventHandler(this.ebCycleFrom_TextChanged);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// These handlers are empty, so text changes in these boxes trigger no page-side work.
        /// </summary>
        private void ebResponsibility_TextChanged(object sender, System.EventArgs e)
        {

          

        }

        private void ebInspType_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void ebCycleFrom_TextChanged(object sender, System.EventArgs e)
        {

        }
    }
}
