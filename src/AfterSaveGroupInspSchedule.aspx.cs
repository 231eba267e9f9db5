using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Welririx.AssetManagement
{
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.UI.Web;
    using UIControls = Welririx.UI.Web.Controls;


    /// <summary>
    /// Summary description for AfterSaveGroupInspSchedule.
    /// </summary>
    public class AfterSaveGroupInspSchedule : UIControls.Page 
    {
        protected UIControls.NavigationBar NavigationBar1;
        protected UIControls.Label Label1;
        protected UIControls.Label lbGISNo;
        protected UIControls.Label lbMessage;
        protected UIControls.GroupBox GroupBox1;
        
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
            this.HeaderTitle = "Create Group Inspection Schedule" ;
            this.Load += new System.EventHandler(this.Page_Load);
        }

        #endregion
        
        private void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
