/*
 * Calls the schedule classes directly instead of going through HTTP. Each test saves a schedule,
 * has a fresh instance generate inspections up to a due date into a DataTable, and checks the
 * rows, the returned Result and the stored next date. The last test checks the lookup from an
 * asset type plus an inspection source code or name to the moniker of the inspection type table.
 */
using System;
using System.Data;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Security;
using Xunit;

namespace Welririx.AssetManagement.Tests
{
    /// <summary>The module's own rules, in-process on the data file.</summary>
    public class RulesTests
    {
        /// <summary>
        /// Saves a schedule for asset key 102 (ID HYD-002, type 120) with inspection type key 2,
        /// which generated rows report as Flush. The unit is a one-letter code such as "M", "W" or
        /// "D".
        /// </summary>
        private static InspectionSchedule NewSchedule(int timeInterval, string unit, DateTime next)
        {
            InspectionSchedule s = new InspectionSchedule { InspectionSource = AssetInspectionSource.AssetManagement, InspectionType = 2, TimeInterval = timeInterval, ScheduleType = unit, NextScheduledDate = next };
            s.Asset.AssetKey = 102;
            s.Asset.AssetType.AssetType = 120;
            s.Asset.ID = "HYD-002";
            s.AddInspectionSchedule();
            return s;
        }

        /// <summary>
        /// Generation works from the stored key on a new instance, so it reads the saved schedule,
        /// including later updates, rather than the caller's object. The table is passed by ref and
        /// filled with one row per generated inspection.
        /// </summary>
        private static DataTable Generate(InspectionSchedule s, DateTime due, out Result result)
        {
            DataTable table = new DataTable();
            result = new InspectionSchedule().GenerateInspections(s.InspectionScheduleKey, due, new User(), ref table);
            return table;
        }

        [Fact]
        public void GenerationStepsByTheUnitMovesInvalidDaysAndAdvancesTheNextDate()
        {
            // 2027-01-29 is a Friday; the next dates, 2027-02-28 and 2027-03-28, are Sundays and move to Monday.
            InspectionSchedule s = NewSchedule(1, "M", new DateTime(2027, 1, 29));
            Result result;
            DataTable table = Generate(s, new DateTime(2027, 3, 31), out result);
            Assert.True(result.IsSuccess);
            Assert.Equal(3, table.Rows.Count);
            Assert.Equal(new DateTime(2027, 1, 29), table.Rows[0]["gcNextSchedDateTime"]);
            Assert.Equal(new DateTime(2027, 3, 1), table.Rows[1]["gcNextSchedDateTime"]);
            Assert.Equal(new DateTime(2027, 3, 29), table.Rows[2]["gcNextSchedDateTime"]);
            Assert.Equal("Flush", table.Rows[0]["gcInspType"]);
            Assert.Equal(120, table.Rows[0]["gcAssetType"]);
            InspectionSchedule reloaded = new InspectionSchedule { InspectionScheduleKey = s.InspectionScheduleKey };
            reloaded.LoadByKey();
            // The stored next date steps on from the unmoved 03-28, one month to 04-28, not from
            // the Monday 03-29.
            Assert.Equal(new DateTime(2027, 4, 28), reloaded.NextScheduledDate);
        }

        [Fact]
        public void GenerationStopsOnHoldAndPastTheExpireDate()
        {
            InspectionSchedule held = NewSchedule(7, "D", new DateTime(2027, 2, 1));
            held.OnHold = true;
            held.UpdateInspectionSchedule();
            Result result;
            // A schedule on hold yields no rows, even though seven-day steps from 02-01 would fall
            // before 03-01.
            Assert.Equal(0, Generate(held, new DateTime(2027, 3, 1), out result).Rows.Count);

            InspectionSchedule expiring = NewSchedule(1, "W", new DateTime(2027, 2, 1));
            expiring.ExpireDate = new DateTime(2027, 2, 10);
            expiring.UpdateInspectionSchedule();
            // Weekly from 02-01 gives 02-01 and 02-08. Then 02-15 is past the 02-10 expire date,
            // so generation stops at two rows although the due date is 03-01.
            Assert.Equal(2, Generate(expiring, new DateTime(2027, 3, 1), out result).Rows.Count);
        }

        [Fact]
        public void GroupGenerationCoversTheGroup()
        {
            GroupInspectionSchedule created = new GroupInspectionSchedule { TimeInterval = 1, ScheduleType = "W", NextScheduledDate = new DateTime(2027, 6, 7), InspectionType = 3 };
            created.AssetGroup.AssetGroupID = "NORTH";
            created.AssetType.AssetType = 120;
            created.AddGroupInspSchedule();
            DataTable table = new DataTable();
            // The group schedule is generated through its own key on a new instance, and its rows
            // carry the group ID in gcAssetGroup.
            Result result = new GroupInspectionSchedule().GenerateGroupInspections(created.GroupInspectionScheduleKey, new DateTime(2027, 6, 14), new User(), ref table);
            Assert.True(result.IsSuccess);
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("NORTH", table.Rows[0]["gcAssetGroup"]);
        }

        [Fact]
        public void InspectionTypeTableIsFoundForTheServiceCodeOrName()
        {
            // Types 120 and 121 both resolve with either the code "S" or the name "Service". The
            // source "Condition" and the type 999 give null.
            Assert.Equal("Welririx.AssetManagement.AssetInspectionType", BaseClassUtil.GetAssetInspectionTypeTableMoniker(120, "S"));
            Assert.Equal("Welririx.AssetManagement.AssetInspectionType", BaseClassUtil.GetAssetInspectionTypeTableMoniker(121, "Service"));
            Assert.Null(BaseClassUtil.GetAssetInspectionTypeTableMoniker(120, "Condition"));
            Assert.Null(BaseClassUtil.GetAssetInspectionTypeTableMoniker(999, "S"));
        }
    }
}
