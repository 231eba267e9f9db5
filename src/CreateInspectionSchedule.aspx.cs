/*
 * Page class for the single inspection schedule form. Its fields declare the controls that
 * CreateInspectionScheduleApplet reaches by name, such as ebInspType, ebInterval,
 * ebReschedByUsageValue, gbWorkDayOptions and GROUPAREA1. Its designer setup gives the default
 * header "Create Inspection Schedule", which the applet replaces with the update wording by
 * casting its Page to this class.
 */
using System;
using System.Web.UI;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.AssetManagement
{
	/// <summary>
	/// Summary description for CreateInspectionSchedule.
	/// </summary>
	public class CreateInspectionSchedule : Welririx.UI.Web.Controls.Page
	{
        protected Welririx.UI.Web.Controls.EditBox ebResponsibility;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA2;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.EditBox ebReschedByUsageValue;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA5;
        protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA4;
        protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
        protected Welririx.UI.Web.Controls.NavigationBar nbInspSched;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA1;
        protected Welririx.UI.Web.Controls.AssetControl acAsset;
        protected Welririx.UI.Web.Controls.DropDownBox ddbInspSource;
        protected Welririx.UI.Web.Controls.EditBox ebInspType;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA3;
        /// <summary>
        /// The applet attaches the weekday/weekend validation message to this group box by its ID.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox gbWorkDayOptions;
        protected Welririx.UI.Web.Controls.CheckBox cbOnHold;
        protected Welririx.UI.Web.Controls.DropDownBox ddbResched;
        /// <summary>
        /// OnSave checks the interval against the component's TimeInterval and UsageInterval, and
        /// shows its message on this box.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebInterval;
        protected Welririx.UI.Web.Controls.EditBox ebNextSched;
        protected Welririx.UI.Web.Controls.EditBox ebLastCompleted;
        protected Welririx.UI.Web.Controls.EditBox ebCycleFrom;
        protected Welririx.UI.Web.Controls.EditBox ebCycleTo;
        protected Welririx.UI.Web.Controls.Label lblCalcNext;
        protected Welririx.UI.Web.Controls.CheckBox cbWeekdays;
        protected Welririx.UI.Web.Controls.CheckBox ebWeekends;
        protected Welririx.UI.Web.Controls.CheckBox cbHolidays;
        protected Welririx.UI.Web.Controls.DropDownBox ddpSchedType;
        protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
        protected Welririx.UI.Web.Controls.CheckBox cbEndOfMonth;

		/// <summary>
		/// Attached to Load but has an empty body; the applet's InitialLoad fills the form instead.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{}

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the header title and event handlers are
        /// in place before the base page's init work runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			this.HeaderTitle     = "Create Inspection Schedule";			
			this.Load           += new System.EventHandler(this.Page_Load);
            this.ebNextSched.TextChanged += new System.EventHandler(ebNextSched_TextChanged);
		}
        #endregion

        private void ebPriority_TextChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Wired to ebNextSched's TextChanged in InitializeComponent, but has an empty body, so a
        /// change there runs no page code.
        /// </summary>
        private void ebNextSched_TextChanged(object sender, System.EventArgs e)
        {
        }

        private void ebUsageUOM_TextChanged(object sender, System.EventArgs e)
        {
        }
    }
}
