/*
 * Code-behind for the inspection schedule lookup user control. It declares the page's controls as
 * fields bound from the markup, and it attaches an empty Page_Load handler during OnInit.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Welririx.AssetManagement {
    public partial class LookupInspectionSchedule : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.GroupBox GBWaterHydrantLookup;
        /// <summary>
        /// The applet reads this grid's selection through GetControlValueContaining("gdSearch").
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gdSearch;
        protected Welririx.UI.Web.Controls.EditBox ebAssignTo;
        protected Welririx.UI.Web.Controls.EditBox ebResponsibility;
        /// <summary>
        /// The applet finds this control by the ID "acAsset" to preset its asset type.
        /// </summary>
        protected Welririx.UI.Web.Controls.AssetControl acAsset;
        protected Welririx.UI.Web.Controls.EditBox ebISKey;
        protected Welririx.UI.Web.Controls.NavigationBar nbInspSched;
        protected Welririx.UI.Web.Controls.GridColumn inspType;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.MenuCommand menuCommand3;
        protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;

        private void Page_Load(object sender, EventArgs e)
        {
        }
        protected override void OnInit(EventArgs e)
        {

            // The Load handler is attached before base.OnInit runs the rest of initialization.
            InitializeComponent();

            base.OnInit(e);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }
    }
}
