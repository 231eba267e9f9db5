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
	/// Summary description for ViewTaskManagerConditionMatchingSchedules.
	/// </summary>
	public class ViewTaskManagerConditionMatchingSchedules : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// This grid is exposed through woGrid and filled by the matching schedules applet; its
		/// column names match the DataTable columns built there.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid Grid1;
		protected Welririx.UI.Web.Controls.GridColumn gcInspectionType;
		protected Welririx.UI.Web.Controls.GridColumn gcInspectionSource;
		protected Welririx.UI.Web.Controls.GridColumn gcScheduleNumber;
		protected Welririx.UI.Web.Controls.GridColumn gcAssetID;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}	

		public Welririx.UI.Web.Controls.Grid woGrid
		{
			get
			{
				// Returns the grid the applet fills with matching schedule rows.
				return Grid1;
			}
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so the header title and Load handler are
			// set before base initialisation.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            base.HeaderTitle = "Group Inspection Generation Successful";
            this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
