/*
 * Checks the task configuration page for single and group inspection conditions. Each test fills
 * the fields, picks an inspection type through the system popup and validates to get the condition
 * XML. It then reopens a fresh page from that XML and lists the matching schedules. The XML is
 * read from the page's textarea and posted back as tbConfig, along with the ddForm and tbSource
 * values the reopen button uses.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.AssetManagement.Tests
{
    /// <summary>The task conditions in the task configuration page, through HTTP.</summary>
    [Collection("server")]
    public class TaskConditionWebTests
    {
        private readonly ServerFixture m_Server;

        public TaskConditionWebTests(ServerFixture server)
        {
            m_Server = server;
        }

        /// <summary>
        /// Takes the first textarea's contents across lines and HTML-decodes them, since markup
        /// inside a textarea is escaped.
        /// </summary>
        private static string ConfigXml(WebSession web)
        {
            return System.Net.WebUtility.HtmlDecode(Regex.Match(web.Html, "<textarea[^>]*>(.*?)</textarea>", RegexOptions.Singleline).Groups[1].Value).Trim();
        }

        /// <summary>
        /// Raises the inspection type popup and clicks the pick element whose text is exactly
        /// value. It then checks that the page returned to the configuration form with that value
        /// in the field.
        /// </summary>
        private static void PickInSystemPopup(WebSession web, string value)
        {
            web.Post(new { }, target: "ebInspType", argument: "popup");
            Assert.EndsWith("SystemPopup.axd", web.Url.AbsolutePath);
            web.Post(new { }, target: Regex.Match(web.Html, "id=\"(pick\\d+)\"[^>]*>" + value + "<").Groups[1].Value);
            Assert.EndsWith("TaskConfig.axd", web.Url.AbsolutePath);
            Assert.Equal(value, web.Value("ebInspType"));
        }

        [Fact]
        public void AssetConditionValidatesReopensAndListsItsMatchingSchedules()
        {
            WebSession web = new WebSession(m_Server);
            web.Open("CreateInspectionScheduleApplet", "Int32,Int32", 120, 102);
            web.Post(new { ebInspType = "Flush", ebInterval = "1", ebAssignedTo = "JSMITH", ebResponsibility = "WATER" }, button: "btnSave");

            web.Get("TaskConfig.axd?moniker=Welririx.AssetManagement.TaskManagerConditionApplet");
            // With no asset type chosen yet, the popup answers with a message instead of opening.
            web.Post(new { }, target: "ebInspType", argument: "popup");
            Assert.Contains("Select an asset type.", web.Text);
            // This first validate only posts the fields. The type is picked afterwards, and a
            // second validate builds the XML from the kept fields.
            web.Post(new { acAsset__typecodeEB = "120", acAsset__assetidEB = "HYD-001", ebInspectionSource = "Service", ebAssignTo = "JSMITH", ebResponsibility = "WATER", ebDaysInAdvance = "5" }, button: "btnValidate");
            PickInSystemPopup(web, "Flush");
            web.Post(new { }, button: "btnValidate");
            string xml = ConfigXml(web);
            // HYD-001 appears in the XML as asset key 101.
            foreach (string part in new[] { "<AssetType>120</AssetType>", "<Asset>101</Asset>", "<DaysInAdvance>5</DaysInAdvance>", "<InspectionSource>Service</InspectionSource>", "<InspectionType>Flush</InspectionType>", "<AssignTo>JSMITH</AssignTo>", "<Responsibility>WATER</Responsibility>" })
                Assert.Contains(part, xml);

            web.Get("TaskConfig.axd?moniker=Welririx.AssetManagement.TaskManagerConditionApplet");
            // Reopening a new page from the XML restores the asset ID, type, days in advance and
            // responsibility.
            web.Post(new { tbConfig = xml, ddForm = "key, id, config, source", tbSource = "Service" }, button: "btnReopen");
            Assert.Equal("HYD-001", web.Value("acAsset$assetidEB"));
            Assert.Equal("Flush", web.Value("ebInspType"));
            Assert.Equal("5", web.Value("ebDaysInAdvance"));
            Assert.Equal("WATER", web.Value("ebResponsibility"));

            web.Post(new { }, button: "btnMatching");
            Assert.EndsWith("ViewTaskManagerConditionMatchingSchedules.aspx", web.Url.AbsolutePath);
            // The list holds the HYD-001 schedule. The HYD-002 schedule created above with the
            // same assignee and responsibility is excluded, because the condition names HYD-001.
            Assert.Contains("1 HYD-001 Service Flush", web.Text);
            Assert.DoesNotContain("HYD-002", web.Text);
        }

        [Fact]
        public void GroupConditionValidatesReopensAndListsItsMatchingSchedules()
        {
            WebSession web = new WebSession(m_Server);
            web.Get("TaskConfig.axd?moniker=Welririx.AssetManagement.TaskManagerGroupConditionApplet");
            // Group condition fields are posted, then the type is picked and validated as in the
            // single condition test.
            web.Post(new { ebAssetGroup = "NORTH", ddbAssetType = "120", ebInspectionSource = "Service", ebAssignTo = "JSMITH", ebResponsibility = "WATER", ebDaysInAdvance = "3" }, button: "btnValidate");
            PickInSystemPopup(web, "Pressure Test");
            web.Post(new { }, button: "btnValidate");
            string xml = ConfigXml(web);
            foreach (string part in new[] { "<AssetGroupID>NORTH</AssetGroupID>", "<AssetType>120</AssetType>", "<InspectionType>Pressure Test</InspectionType>", "<DaysInAdvance>3</DaysInAdvance>" })
                Assert.Contains(part, xml);

            web.Get("TaskConfig.axd?moniker=Welririx.AssetManagement.TaskManagerGroupConditionApplet");
            // The group form posts a different ddForm value than the single one; reopening
            // restores the group, asset type and inspection type.
            web.Post(new { tbConfig = xml, ddForm = "key, container, source", tbSource = "Service" }, button: "btnReopen");
            Assert.Equal("NORTH", web.Value("ebAssetGroup"));
            Assert.Equal("120", web.Value("ddbAssetType"));
            Assert.Equal("Pressure Test", web.Value("ebInspType"));

            web.Post(new { }, button: "btnMatching");
            Assert.EndsWith("ViewTaskManagerGroupConditionMatchingSchedules.aspx", web.Url.AbsolutePath);
            // Only the NORTH group's schedule matches, so SOUTH rows do not appear.
            Assert.Contains("1 NORTH Hydrant Service Pressure Test", web.Text);
            Assert.DoesNotContain("SOUTH", web.Text);
        }
    }
}
