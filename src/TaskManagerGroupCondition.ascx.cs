using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using AssetMgmt = Welririx.AssetManagement;

namespace Welririx.AssetManagement
{
	/// <summary>
	///		Summary description for TaskManagerGroupCondition.
	/// </summary>
	public class TaskManagerGroupCondition : System.Web.UI.UserControl
	{
		/// <summary>
		/// The user control has no server-side behaviour; its markup alone supplies the content.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Wires up the Load handler before the base control initializes.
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
