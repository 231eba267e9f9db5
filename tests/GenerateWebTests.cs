/*
 * Drives inspection generation end to end over HTTP. Each test opens a search applet, selects rows
 * in its gdSearch grid, posts a due date on the due-date page and checks the text of the result
 * page. WebSession keeps cookies and form state, so each Post starts from the fields of the page
 * the last request returned and names only the fields it changes. All classes in the "server"
 * collection share one running server, so schedules created here stay in its data for later tests.
 * Rows are therefore found by their text rather than by fixed positions.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.AssetManagement.Tests
{
    /// <summary>Generating inspections from the search pages, through HTTP.</summary>
    [Collection("server")]
    public class GenerateWebTests
    {
        /// <summary>
        /// Shared server from the collection fixture; only its port is used, by each WebSession.
        /// </summary>
        private readonly ServerFixture m_Server;

        public GenerateWebTests(ServerFixture server)
        {
            m_Server = server;
        }

        /// <summary>
        /// Saves a weekly schedule for an asset of type 120 assigned to GENERATOR, which is how the
        /// first test later finds exactly these schedules. The first Post raises the asset type
        /// box's postback, so the page reloads for that asset before the schedule fields are
        /// posted. The double underscore in the property names becomes the "$" of the decorated
        /// field name.
        /// </summary>
        private static void CreateSchedule(WebSession web, string asset, string type, string interval, string next)
        {
            web.Open("CreateInspectionScheduleApplet", "");
            web.Post(new { acAsset__typecodeEB = "120", acAsset__assetidEB = asset }, target: "acAsset$typecodeEB");
            web.Post(new { ebInspType = type, ebInterval = interval, ddpSchedType = "W", ebNextSched = next, ebAssignedTo = "GENERATOR" }, button: "btnSave");
            Assert.Contains("has been saved.", web.Text);
        }

        [Fact]
        public void GenerateForTwoSelectedSchedulesThenOpenOne()
        {
            WebSession web = new WebSession(m_Server);
            CreateSchedule(web, "HYD-001", "Flush", "2", "2027-03-01");
            CreateSchedule(web, "HYD-002", "Pressure Test", "4", "2027-03-02");
            web.Open("LookupInspectionScheduleApplet", "");
            web.Post(new { ebAssignTo = "GENERATOR" }, button: "button1");
            // With no grid rows posted, generation refuses and the page asks for a selection.
            web.Post(new { }, target: "menuCommand3");
            Assert.Contains("Search for, and select at least one Inspection Schedule for which to generate inspections.", web.Text);

            // Rows 0 and 1 are the two schedules just created, because the search is filtered by
            // the GENERATOR assignee.
            web.Post(new { }, target: "menuCommand3", grid: "gdSearch", rows: new[] { 0, 1 });
            Assert.EndsWith("InspectionDue.aspx", web.Url.AbsolutePath);
            // A blank due date does not generate anything; it returns to the search container, so
            // the rows are selected again before a real date is posted.
            web.Post(new { theDateBox = "" }, button: "btnOK");
            Assert.EndsWith("Container.axd", web.Url.AbsolutePath);
            web.Post(new { }, target: "menuCommand3", grid: "gdSearch", rows: new[] { 0, 1 });
            web.Post(new { theDateBox = "2027-03-31" }, button: "btnOK");
            Assert.EndsWith("AfterGenerateInspections.aspx", web.Url.AbsolutePath);
            Assert.Contains("The following inspections were generated:", web.Text);
            // Flush every 2 weeks from 2027-03-01 up to 2027-03-31 gives 03/01, 03/15 and 03/29,
            // hence three Flush rows; Pressure Test every 4 weeks from 03/02 gives 03/02 and
            // 03/30.
            Assert.Equal(3, Regex.Matches(web.Text, "120 Service Flush").Count);
            Assert.Contains("120 Service Flush 03/29/2027", web.Text);
            Assert.Contains("120 Service Pressure Test 03/30/2027", web.Text);

            // Takes the inspection number from the Pressure Test row dated 03/02/2027. It then
            // finds that row's position among all generated rows in page order and uses it as the
            // gdGenInsp row index, which assumes the grid lists rows in the order the text shows
            // them.
            string number = Regex.Match(web.Text, @"(\d+) 120 Service Pressure Test 03/02/2027").Groups[1].Value;
            int row = Regex.Matches(web.Text, @"\d+ 120 Service [A-Za-z ]+ \d\d/\d\d/\d{4}").Cast<Match>().ToList().FindIndex(m => m.Value.StartsWith(number + " "));
            web.Post(new { }, button: "btnView", grid: "gdGenInsp", rows: new[] { row });
            Assert.EndsWith("AssetInspection.aspx", web.Url.AbsolutePath);
            Assert.Contains("Inspection " + number + " Pressure Test scheduled 03/02/2027 Asset HYD-002", web.Text);
        }

        [Fact]
        public void ZeroTimeIntervalGivesItsMessage()
        {
            WebSession web = new WebSession(m_Server);
            web.Open("LookupInspectionScheduleApplet", "");
            // Assumes schedule key 2 has a zero time interval; generating for it returns to the
            // container page with the message instead of a result page.
            web.Post(new { ebISKey = "2" }, button: "button1");
            web.Post(new { }, target: "menuCommand3", grid: "gdSearch", rows: new[] { 0 });
            web.Post(new { theDateBox = "2027-03-31" }, button: "btnOK");
            Assert.EndsWith("Container.axd", web.Url.AbsolutePath);
            Assert.Contains("Inspections cannot be generated for a schedule whose time interval is zero.", web.Text);
        }

        [Fact]
        public void GroupWithAnExpiredAssetIsSkippedAndCounted()
        {
            WebSession web = new WebSession(m_Server);
            web.Open("LookupGroupInspectionScheduleApplet", "");
            web.Post(new { ebGISKey = "" }, button: "button1");
            // Finds the grid rows whose text starts "1 1 " and "2 2 " by their order among all
            // matched rows, since other group schedules may be listed too.
            int north = Regex.Matches(web.Text, @"\d+ \d+ 1[12][01] Service").Cast<Match>().ToList().FindIndex(m => m.Value.StartsWith("1 1 "));
            int south = Regex.Matches(web.Text, @"\d+ \d+ 1[12][01] Service").Cast<Match>().ToList().FindIndex(m => m.Value.StartsWith("2 2 "));
            web.Post(new { }, target: "menuCommand2", grid: "gdSearch", rows: new[] { north, south });
            Assert.EndsWith("GroupInspectionDue.aspx", web.Url.AbsolutePath);
            // As with single schedules, a blank date returns to the container, and the rows are
            // selected again.
            web.Post(new { theDateBox = "" }, button: "btnOK");
            Assert.EndsWith("Container.axd", web.Url.AbsolutePath);
            web.Post(new { }, target: "menuCommand2", grid: "gdSearch", rows: new[] { north, south });
            web.Post(new { theDateBox = "2027-01-31" }, button: "btnOK");
            Assert.EndsWith("AfterGenerateGroupInspections.aspx", web.Url.AbsolutePath);
            // One of the two selected schedules is skipped for its expired asset: SOUTH never
            // appears, while NORTH yields its Pressure Test inspection.
            Assert.Contains("1 group inspection schedule(s) were skipped because their asset group holds an expired asset.", web.Text);
            Assert.Contains("NORTH 120 Service Pressure Test 01/04/2027", web.Text);
            Assert.DoesNotContain("SOUTH", web.Text);
        }
    }
}
