using System;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement
{
    /// <summary>
    /// Inspection due date selection page.
    /// </summary>
    public class InspectionDue : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// Designer-bound controls; the applet reads the date through the dateBox property and the
        /// control ID "theDateBox".
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Label Label1;
        protected Welririx.UI.Web.Controls.EditBox theDateBox;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

        public InspectionDue() { }

        private void Page_Load(object sender, System.EventArgs e)
        {

        }

        public Welririx.UI.Web.Controls.EditBox dateBox
        {
            get
            {
                return theDateBox;
            }
        }

        protected override void OnInit(EventArgs e)
        {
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
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
