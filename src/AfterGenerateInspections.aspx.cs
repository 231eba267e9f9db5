using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core.Data;

namespace Welririx.AssetManagement
{
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.UI.Web;
	using UIControls = Welririx.UI.Web.Controls;

	/// <summary>
	/// Summary description for AfterGenerateInspections.
	/// </summary>
	public class AfterGenerateInspections : UIControls.Page
	{
		protected UIControls.GroupBox GroupBox1;
		protected UIControls.NavigationBar NavigationBar1;
		protected UIControls.GridColumn gcNextSchedDateTime;
		protected UIControls.Label lbInspGenMsg;
		protected UIControls.Grid gdGenInsp;
		protected UIControls.GridColumn gcAssetType;
		protected UIControls.GridColumn gcInspType;

		#region " Web Form Designer generated code "

		protected override void OnInit(EventArgs e)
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
			this.HeaderTitle = "Inspection Generation Successful";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#region Presenter Helper methods

		public UIControls.Grid inspGrid
		{
			get
			{
				return gdGenInsp;
			}
		}
		#endregion
	}
}
