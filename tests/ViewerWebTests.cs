/*
 * Tests the schedule info viewers and what they open: the inspection type popup from the create
 * page, the viewer's save, previous and next buttons, the group viewer's link to its asset group,
 * and zooming from a search row to its asset. Previous and next move between schedule records, so
 * returning to the first record shows whether a save was kept.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.AssetManagement.Tests
{
    /// <summary>The schedule viewers and the applets they and the searches call, through HTTP.</summary>
    [Collection("server")]
    public class ViewerWebTests
    {
        private readonly ServerFixture m_Server;

        public ViewerWebTests(ServerFixture server)
        {
            m_Server = server;
        }

        /// <summary>
        /// Reads the schedule number shown after "Inspection schedule" or "inspection schedule",
        /// and gives an empty string when neither appears.
        /// </summary>
        private static string Number(WebSession web)
        {
            return Regex.Match(web.Text, @"[Ii]nspection schedule (\d+)").Groups[1].Value;
        }

        [Fact]
        public void PopupPicksTheTypeThatIsSavedAndTheViewerEditsAndMoves()
        {
            WebSession web = new WebSession(m_Server);
            web.Open("CreateInspectionScheduleApplet", "");
            // Posting asset type 121 with the popup postback opens the type popup with only that
            // type's inspection types, so Flush is absent.
            web.Post(new { acAsset__typecodeEB = "121", acAsset__assetidEB = "PMP-001" }, target: "ebInspType", argument: "popup");
            Assert.EndsWith("InspectionTypePopup.aspx", web.Url.AbsolutePath);
            Assert.Contains("5 Seal Check", web.Text);
            Assert.DoesNotContain("Flush", web.Text);
            // Zooming on grid row 1 returns Seal Check to the create page's type field.
            web.Post(new { }, target: "gdInspTypes", argument: "zoom:1");
            Assert.EndsWith("CreateInspectionSchedule.aspx", web.Url.AbsolutePath);
            Assert.Equal("Seal Check", web.Value("ebInspType"));
            web.Post(new { ebInterval = "10" }, button: "btnSave");
            string number = Regex.Match(web.Text, @"schedule (\d+) has been saved").Groups[1].Value;

            // View on the confirmation page opens the viewer on the schedule just saved, showing
            // the asset's usage unit.
            web.Post(new { }, button: "btnView");
            Assert.EndsWith("InspectionScheduleInfoViewer.aspx", web.Url.AbsolutePath);
            Assert.Equal(number, Number(web));
            Assert.Equal("Seal Check", web.Value("ebInspType"));
            Assert.Equal("HRS", web.Value("ebUsageUOM"));
            web.Post(new { ebInterval = "11" }, button: "btnSave");
            Assert.Contains("The record was updated.", web.Text);
            // Previous shows another record. Next returns to this one, and its interval of 11
            // shows the viewer's save was stored.
            web.Post(new { }, button: "btnPrevious");
            Assert.NotEqual(number, Number(web));
            web.Post(new { }, button: "btnNext");
            Assert.Equal(number, Number(web));
            Assert.Equal("11", web.Value("ebInterval"));

            // The viewer refuses an invalid type; Close returns to the confirmation page it came
            // from.
            web.Post(new { ebInspType = "Road Test" }, button: "btnSave");
            Assert.Contains("Invalid inspection type.", web.Text);
            web.Post(new { }, button: "btnClose");
            Assert.EndsWith("AfterSaveInspSchedule.aspx", web.Url.AbsolutePath);
        }

        [Fact]
        public void GroupViewerSavesMovesAndShowsItsAssetGroup()
        {
            WebSession web = new WebSession(m_Server);
            // Opens group schedule key 2 directly; key 1 is its previous record.
            web.Open("GroupInspectionScheduleInfoViewerApplet", "Int32", 2);
            Assert.Equal("121", web.Value("ddbAssetType"));
            Assert.Equal("Seal Check", web.Value("ebInspType"));
            web.Post(new { EditBox3 = "VIEWER" }, button: "btnSave");
            Assert.Contains("The record was updated.", web.Text);
            web.Post(new { }, button: "btnPrevious");
            Assert.Equal("1", Number(web));
            Assert.Equal("Pressure Test", web.Value("ebInspType"));
            web.Post(new { }, button: "btnNext");
            // Back on key 2, EditBox3 holds the value saved before moving.
            Assert.Equal("VIEWER", web.Value("EditBox3"));

            // The group button opens the viewer for the SOUTH group with its member assets.
            web.Post(new { }, button: "btnGroup");
            Assert.EndsWith("AssetGroupViewer.aspx", web.Url.AbsolutePath);
            Assert.Contains("SOUTH South pumps", web.Text);
            Assert.Contains("PMP-002 Pump (121) 06/30/2020", web.Text);
        }

        [Fact]
        public void SearchRowZoomsToItsAsset()
        {
            WebSession web = new WebSession(m_Server);
            web.Open("LookupInspectionScheduleApplet", "");
            web.Post(new { ebISKey = "2" }, button: "button1");
            // zoom:0 on the search grid opens the asset viewer for row 0, the row a search by key
            // 2 returns.
            web.Post(new { }, target: "gdSearch", argument: "zoom:0");
            Assert.EndsWith("AssetInfoViewer.aspx", web.Url.AbsolutePath);
            Assert.Contains("Asset ID PMP-001 Asset type 121 Pump Usage unit HRS", web.Text);
        }
    }
}
