/*
 * Code-behind for the page where a group inspection schedule is created. It holds the page's edit
 * boxes, drop-downs, check boxes, group areas and navigation bar as fields bound to the markup,
 * and it sets the page header title. It builds no schedule itself: the handlers it wires for Load
 * and for the assigned-to and responsibility boxes contain no statements.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Applets;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.UI.Web.Processor;


namespace Welririx.AssetManagement
{
	/// <summary>
	/// Summary description for CreateGroupInspectionSchedule.
	/// </summary>
	public class CreateGroupInspectionSchedule : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// ASP.NET binds each protected field to the markup control with the same ID, so renaming a
		/// field or its control alone leaves that field null at run time.
		/// </summary>
		protected Welririx.UI.Web.Controls.DropDownBox ddbInspSource;
		protected Welririx.UI.Web.Controls.EditBox ebInspType;
		protected Welririx.UI.Web.Controls.GroupArea GROUPAREA1;
		protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
		protected Welririx.UI.Web.Controls.EditBox ebResponsibility;
		protected Welririx.UI.Web.Controls.GroupArea GROUPAREA2;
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
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
		protected Welririx.UI.Web.Controls.GroupArea GROUPAREA4;
		protected Welririx.UI.Web.Controls.EditBox ebAssetGroup;
		protected Welririx.UI.Web.Controls.DropDownBox ddbAssetType;
		protected Welririx.UI.Web.Controls.NavigationBar nbGroupInspSched;
		protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
		protected Welririx.UI.Web.Controls.CheckBox cbOnHold;
	

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the handlers and the header title are
		/// set before the base Init phase finishes and before Load is raised.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.ebAssignedTo.TextChanged += new System.EventHandler(this.ebAssignedTo_TextChanged);
			this.ebResponsibility.TextChanged += new System.EventHandler(this.ebResponsibility_TextChanged);
			base.HeaderTitle = "Create Group Inspection Schedule";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#region Web Form Designer generated code
		
		/// <summary>
		/// Subscribed in InitializeComponent, but changing this box's text or the responsibility
		/// box's text causes no server-side work.
		/// </summary>
		private void ebAssignedTo_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void ebResponsibility_TextChanged(object sender, System.EventArgs e)
		{
		
		}
		#endregion
	}
}
