using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement
{
	/// <summary>
	///		Summary description for TaskManagerTaskCondition.
	/// </summary>
	public class TaskManagerCondition : System.Web.UI.UserControl
	{
		/// <summary>
		/// The control fields are bound by name to controls declared in the markup; a renamed field
		/// no longer binds to its control.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebGISKey;
		protected Welririx.UI.Web.Controls.EditBox ebAssignTo;
		protected Welririx.UI.Web.Controls.EditBox ebResponsibility;
		protected Welririx.UI.Web.Controls.GroupBox GBWaterHydrantLookup;
		protected Welririx.UI.Web.Controls.Grid gdSearch;
		protected Welririx.UI.Web.Controls.NavigationBar nbGroupInspSched;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
		protected Welririx.UI.Web.Controls.GridColumn inspTypeKey;
		protected Welririx.UI.Web.Controls.GridColumn assetTypeKey;
		protected Welririx.UI.Web.Controls.GridColumn rescheduleMethod;
		protected Welririx.UI.Web.Controls.GridColumn scheduledDate;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.MenuCommand menuCommand2;
		/// <summary>
		/// The applet finds this control by ID "ddbAssetType" and fills it with purchased asset
		/// types, so the ID must stay the same.
		/// </summary>
		protected Welririx.UI.Web.Controls.DropDownBox ddbAssetType;
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
	

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Designer wiring runs before the base OnInit, as in the other pages.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
