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
    /// Summary description for AfterGenerateGroupInspections.
    /// </summary>
    public class AfterGenerateGroupInspections : UIControls.Page
    {
        /// <summary>
        /// Server-side handles for controls declared in the markup; the field names must match the
        /// control IDs there or they stay null.
        /// </summary>
        protected UIControls.GroupBox GroupBox1;
        protected UIControls.NavigationBar NavigationBar1;
        protected UIControls.GridColumn gcNextSchedDateTime;
        protected UIControls.Label lbInspGenMsg;
        protected UIControls.Grid gdGenInsp;
        protected UIControls.GridColumn gcAssetType;
        protected UIControls.GridColumn gcAssetGroup;
        protected UIControls.GridColumn gcInspType;

        #region " Web Form Designer generated code "

        /// <summary>
        /// The designer setup runs before the base init so the header title and the Load handler
        /// are in place when the base page starts its own initialization.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.HeaderTitle = "Group Inspection Generation Successful";
            this.Load += new System.EventHandler(this.Page_Load);
        }

        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Presenter Helper methods

        /// <summary>
        /// Exposes the generated-inspections grid so the applet can fill it without reaching into
        /// protected fields.
        /// </summary>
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
