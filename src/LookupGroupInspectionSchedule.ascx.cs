/*
 * Code-behind for a lookup user control that searches group inspection schedules. It declares
 * search fields for key, assignee, responsibility and asset type, the result grid with its
 * columns, a button, a menu command and the navigation bar. The markup defines their layout and
 * binding. The only code wires the Load event to an empty Page_Load, so the class itself runs no
 * search logic.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement
{
    /// <summary>
    ///		Summary description for LookupGroupInspectionSchedule.
    /// </summary>
    public partial class LookupGroupInspectionSchedule : System.Web.UI.UserControl
    {
        /// <summary>
        /// Field names must match the control IDs in the markup for ASP.NET to bind these fields to
        /// the controls.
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
        protected Welririx.UI.Web.Controls.DropDownBox ddbAssetType;
        protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
        
        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit so the Load handler is attached before
            // the control's load stage.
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
     
        private void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
