/*
 * Asks the user for a single date in a modal window: InitView opens the page at 375 by 275 titled
 * "Select Date Range", InitialLoad fills the date box with today's short date through the page's
 * dateBox property, and OnClickOK closes the modal view and passes the box's value back to the
 * caller.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement
{
    /// <summary>
	/// Summary description for GroupInspectionDueDateApplet.
	/// </summary>
	public class GroupInspectionDueDateApplet : ChildVisualApplet
    {
        public GroupInspectionDueDateApplet()
        {

        }

        /// <summary>
		/// The Page (HTML) associated with this Applet.
		/// </summary>
		protected override string PageUrl
		{
			get { return PagePath + "/GroupInspectionDue.aspx"; }
		}

        public override Result InitView()
        {
            Result result = OpenModalWindow(PageUrl, 375, 275, "Select Date Range");
            return result;
        }

        protected override Result InitialLoad()
        {
            GroupInspectionDue page = Page as GroupInspectionDue;
            // Reads the box through the GroupInspectionDue cast, so the page must be that class.
            page.dateBox.Text = ServerApplication.GetDateToday().ToShortDateString();

            return base.InitialLoad();
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
        }

        public Result OnClickOK()
        {
            // Returns the box's text as typed, without parsing it as a date.
            return CloseModalView(true, GetControlValue("theDateBox"));
        }

    }

}
