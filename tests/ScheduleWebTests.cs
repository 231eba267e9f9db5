/*
 * Exercises the single and group inspection schedule pages over HTTP: creation, validation
 * messages, updates through the same applet opened with a schedule key, and searches with preset
 * asset types. Applets are opened by moniker and argument signature, as the start page does.
 * WebSession then posts the form like a browser, keeping every field of the current page unless a
 * test overrides it. Saved schedule numbers are read back from the confirmation text and used to
 * reopen or search for the same record, because the shared server also holds schedules from other
 * tests.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.AssetManagement.Tests
{
    /// <summary>The schedule pages through HTTP, as a browser uses them from the start page.</summary>
    [Collection("server")]
    public class ScheduleWebTests
    {
        /// <summary>
        /// Shared server from the collection fixture; only its port is used.
        /// </summary>
        private readonly ServerFixture m_Server;

        public ScheduleWebTests(ServerFixture server)
        {
            m_Server = server;
        }

        /// <summary>
        /// Reads the new schedule's number from the save confirmation. The assertion message
        /// carries the whole page text, so a validation error is visible when no confirmation
        /// appears.
        /// </summary>
        private static int SavedNumber(WebSession web)
        {
            Match m = Regex.Match(web.Text, @"schedule (\d+) has been saved\.");
            Assert.True(m.Success, web.Text);
            return int.Parse(m.Groups[1].Value);
        }

        [Fact]
        public void CreateScheduleSavesItAndTheUsageBoxFollowsTheAssetType()
        {
            WebSession web = new WebSession(m_Server);
            web.Open("CreateInspectionScheduleApplet", "");
            // Raising the asset type box's postback reloads the page for that asset. After type
            // 121 the usage value box has no disabled attribute; after type 120 it does.
            web.Post(new { acAsset__typecodeEB = "121", acAsset__assetidEB = "PMP-001" }, target: "acAsset$typecodeEB");
            Assert.DoesNotContain("disabled", Regex.Match(web.Html, "<input[^>]*name=\"ebReschedByUsageValue\"[^>]*>").Value);
            web.Post(new { acAsset__typecodeEB = "120", acAsset__assetidEB = "HYD-002" }, target: "acAsset$typecodeEB");
            Assert.Contains("disabled", Regex.Match(web.Html, "<input[^>]*name=\"ebReschedByUsageValue\"[^>]*>").Value);

            // Only the schedule fields are posted; the asset chosen by the previous postback stays
            // in the form from the returned page.
            web.Post(new { ebInspType = "Pressure Test", ebInterval = "3", ddpSchedType = "W", ebNextSched = "2027-03-01", ebAssignedTo = "CREATOR" }, button: "btnSave");
            Assert.EndsWith("AfterSaveInspSchedule.aspx", web.Url.AbsolutePath);
            int number = SavedNumber(web);
            // Finish on the confirmation page leads back to the start page.
            web.Post(new { }, button: "btnFinish");
            Assert.EndsWith("Default.aspx", web.Url.AbsolutePath);

            web.Open("LookupInspectionScheduleApplet", "");
            // Searching by the saved key returns the new row with its asset, type and the
            // Scheduled Date column text.
            web.Post(new { ebISKey = number.ToString() }, button: "button1");
            Assert.Contains(number + " HYD-002 120 Service Pressure Test Scheduled Date", web.Text);
        }

        [Fact]
        public void CreateScheduleChecksItsFieldsAndSavesNothing()
        {
            WebSession web = new WebSession(m_Server);
            // The Int32,Int32 signature opens the create page with asset type 120 and asset key
            // 101 already set.
            web.Open("CreateInspectionScheduleApplet", "Int32,Int32", 120, 101);
            // A null value drops the checkbox from the post, as if unchecked. Interval 0 with no
            // usage schedule adds the second message, and both messages show on the same page.
            web.Post(new { cbWeekdays = (string)null, ebInspType = "Flush", ebInterval = "0" }, button: "btnSave");
            Assert.EndsWith("CreateInspectionSchedule.aspx", web.Url.AbsolutePath);
            Assert.Contains("At least one of Weekend or Weekday must be selected.", web.Text);
            Assert.Contains("Either time interval or usage schedule must be entered.", web.Text);

            // With the checkbox back on, a non-numeric interval fails with its own message.
            web.Post(new { cbWeekdays = "on", ebInspType = "Flush", ebInterval = "two" }, button: "btnSave");
            Assert.Contains("'two' is not a valid integer.", web.Text);

            // Oil Change is not an inspection type for this asset's type, so the save stops on the
            // create page.
            web.Post(new { ebInspType = "Oil Change", ebInterval = "2" }, button: "btnSave");
            Assert.Contains("Invalid inspection type.", web.Text);
            Assert.EndsWith("CreateInspectionSchedule.aspx", web.Url.AbsolutePath);
        }

        [Fact]
        public void PopupAsksForAnAssetWhenTheTypeIsOne()
        {
            WebSession web = new WebSession(m_Server);
            // The Object signature passes the string "1" as the single argument; the type popup
            // then asks for an asset instead of opening.
            web.Open("CreateInspectionScheduleApplet", "Object", "1");
            web.Post(new { }, target: "ebInspType", argument: "popup");
            Assert.Contains("Select an asset before choosing an inspection type.", web.Text);
        }

        [Fact]
        public void UpdateScheduleShowsItsHeaderAndSavesTheChange()
        {
            WebSession web = new WebSession(m_Server);
            // Creates a schedule assigned to FIRST on HYD-002, so a search by that assignee can
            // find its number.
            web.Open("CreateInspectionScheduleApplet", "Int32,Int32", 120, 102);
            web.Post(new { ebInspType = "Flush", ebInterval = "5", ebAssignedTo = "FIRST" }, button: "btnSave");
            web.Open("LookupInspectionScheduleApplet", "");
            web.Post(new { ebAssignTo = "FIRST" }, button: "button1");
            int number = int.Parse(Regex.Match(web.Text, @"(\d+) HYD-002 120 Service Flush").Groups[1].Value);

            // A third Int32, the schedule key, switches the same applet to update mode with the
            // stored values loaded.
            web.Open("CreateInspectionScheduleApplet", "Int32,Int32,Int32", 120, 102, number);
            Assert.Contains("Update Inspection Schedule", web.Text);
            Assert.Equal("Flush", web.Value("ebInspType"));
            // Updating returns straight to the start page; reopening then shows that the new
            // interval and assignee were saved.
            web.Post(new { ebInterval = "9", ebAssignedTo = "SECOND" }, button: "btnSave");
            Assert.EndsWith("Default.aspx", web.Url.AbsolutePath);

            web.Open("CreateInspectionScheduleApplet", "Int32,Int32,Int32", 120, 102, number);
            Assert.Equal("9", web.Value("ebInterval"));
            Assert.Equal("SECOND", web.Value("ebAssignedTo"));
        }

        [Fact]
        public void SearchListsServiceSchedulesOfTheAssetTypeDecoded()
        {
            WebSession web = new WebSession(m_Server);
            // An Object argument of "121" presets the asset type box. The search then lists only
            // schedules of that type, so HYD-001 rows (type 120) are absent.
            web.Open("LookupInspectionScheduleApplet", "Object", "121");
            Assert.Equal("121", web.Value("acAsset$typecodeEB"));
            web.Post(new { }, button: "button1");
            Assert.Contains("2 PMP-001 121 Service Oil Change Completion Date", web.Text);
            Assert.DoesNotContain("HYD-001", web.Text);
        }

        [Fact]
        public void CreateGroupScheduleSavesItAndUpdateClosesTheWindow()
        {
            WebSession web = new WebSession(m_Server);
            web.Open("CreateGroupInspectionScheduleApplet", "");
            // Valve is not offered among the asset types on this page.
            Assert.DoesNotContain("Valve", web.Text);
            // Changing the asset type clears the inspection type posted with it.
            web.Post(new { ddbAssetType = "121", ebInspType = "Flush" }, target: "ddbAssetType");
            Assert.Equal("", web.Value("ebInspType"));
            // Zero is refused for a group schedule's interval. Each later post keeps the Seal
            // Check type and the other fields the page returned.
            web.Post(new { ebAssetGroup = "SOUTH", ebInspType = "Seal Check", ebInterval = "0" }, button: "btnSave");
            Assert.Contains("A value greater than 0 is required for Time Interval.", web.Text);
            // An unknown asset group is reported and nothing is saved, so the page stays on the
            // create form.
            web.Post(new { ebAssetGroup = "NOSUCH", ebInterval = "4", ebAssignedTo = "GROUPER" }, button: "btnSave");
            Assert.Contains("Asset group NOSUCH does not exist.", web.Text);
            Assert.EndsWith("CreateGroupInspectionSchedule.aspx", web.Url.AbsolutePath);
            web.Post(new { ebAssetGroup = "SOUTH" }, button: "btnSave");
            int number = SavedNumber(web);

            // Opened with the saved key, the applet shows the update header and the stored group
            // and type; saving returns to the start page.
            web.Open("CreateGroupInspectionScheduleApplet", "Int32", number);
            Assert.Contains("Update Group Inspection Schedule", web.Text);
            Assert.Equal("SOUTH", web.Value("ebAssetGroup"));
            Assert.Equal("Seal Check", web.Value("ebInspType"));
            web.Post(new { ebInterval = "6" }, button: "btnSave");
            Assert.EndsWith("Default.aspx", web.Url.AbsolutePath);

            web.Open("CreateGroupInspectionScheduleApplet", "Int32", number);
            Assert.Equal("6", web.Value("ebInterval"));

            web.Open("LookupGroupInspectionScheduleApplet", "");
            web.Post(new { }, button: "button1");
            // No listed group schedule row has 0 in its second column.
            Assert.DoesNotMatch(@"\b\d+ 0 \d+ Service", web.Text);
        }

        [Fact]
        public void GroupSearchPresetsTheAssetTypeAndFiltersOnIt()
        {
            WebSession web = new WebSession(m_Server);
            // A String argument of "120" presets the search's asset type combo and filters on it.
            // Opened without arguments, the combo is empty and rows of every type appear, such as
            // the 121 Seal Check one.
            web.Open("LookupGroupInspectionScheduleApplet", "String", "120");
            Assert.Equal("120", web.Value("SearchCombo_ddbAssetType"));
            web.Post(new { }, button: "button1");
            Assert.Contains("1 1 120 Service Pressure Test Scheduled Date", web.Text);
            Assert.DoesNotContain("Seal Check", web.Text);

            web.Open("LookupGroupInspectionScheduleApplet", "");
            Assert.Equal("", web.Value("SearchCombo_ddbAssetType"));
            web.Post(new { }, button: "button1");
            Assert.Contains("2 2 121 Service Seal Check", web.Text);
        }
    }
}
