/*
 * Child applet for a modal date picker. InitView opens the InspectionDue page in a 375 by 275
 * modal window, and InitialLoad puts today's server date in short format into its date box.
 * OnClickOK closes the modal window and hands the date box value back to the calling applet.
 */
using System;
using Welririx.UI.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement
{
    /// <summary>
    /// Date Range Applet.
    /// </summary>
    public class InspectionDueDateApplet : ChildVisualApplet
    {
        public InspectionDueDateApplet() { }

        #region Properties
        protected override string PageUrl
        {
            get
            {
                return base.PagePath + "/InspectionDue.aspx";
            }
        }
        #endregion


        #region Applet Rule API
        /// <summary>
        /// Run Rule - init view
        /// </summary>
        public override Result InitView()
        {
            Result res = base.OpenModalWindow(this.PageUrl, 375, 275, "Select Date Range");
            return res;
        }

        protected override Result InitialLoad()
        {	
            // Casts the page to InspectionDue to reach its dateBox property; the date set here is
            // only a default the user can overwrite.
            InspectionDue page = this.Page as InspectionDue;
            page.dateBox.Text = Welririx.Core.ServerApplication.GetDateToday().ToShortDateString();
           
            return base.InitialLoad();
        }

         protected override void CleanUpStateSettings()
       {
           base.CleanUpStateSettings();
       }
        #endregion

        #region Close
        public Result OnClickOK()
        {
           return this.CloseModalView(true, this.GetControlValue("theDateBox"));
        }
        #endregion
    }

}
