using System;
using System.Data;
using System.Linq;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Xunit;

namespace Welririx.AssetManagement.Tests
{
    /// <summary>The module's own rules, in-process on the data file.</summary>
    public class RulesTests
    {
        private static InspectionSchedule NewSchedule(int timeInterval, string unit, DateTime next)
        {
            InspectionSchedule s = new InspectionSchedule { InspectionSource = AssetInspectionSource.AssetManagement, InspectionType = 2, TimeInterval = timeInterval, ScheduleType = unit, NextScheduledDate = next };
            s.Asset.AssetKey = 102;
            s.Asset.AssetType.AssetType = 120;
            s.Asset.ID = "HYD-002";
            Assert.True(s.AddInspectionSchedule().IsSuccess);
            return s;
        }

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
            Assert.Equal(new DateTime(2027, 4, 28), reloaded.NextScheduledDate);
        }

        [Fact]
        public void GenerationStopsOnHoldPastTheExpireDateAndFailsOnAZeroInterval()
        {
            InspectionSchedule held = NewSchedule(7, "D", new DateTime(2027, 2, 1));
            held.OnHold = true;
            held.UpdateInspectionSchedule();
            Result result;
            Assert.Equal(0, Generate(held, new DateTime(2027, 3, 1), out result).Rows.Count);

            InspectionSchedule expiring = NewSchedule(1, "W", new DateTime(2027, 2, 1));
            expiring.ExpireDate = new DateTime(2027, 2, 10);
            expiring.UpdateInspectionSchedule();
            Assert.Equal(2, Generate(expiring, new DateTime(2027, 3, 1), out result).Rows.Count);

            InspectionSchedule zero = NewSchedule(0, "D", new DateTime(2027, 2, 1));
            Generate(zero, new DateTime(2027, 3, 1), out result);
            Assert.False(result.IsSuccess);
            Assert.Equal(68000, result.Code);
        }

        [Fact]
        public void AddedScheduleLoadsByKeyAndFiltersInItsCollection()
        {
            InspectionSchedule s = NewSchedule(3, "W", new DateTime(2027, 5, 3));
            s.AssignedTo.EmployeeID = "QA-" + s.InspectionScheduleKey;
            s.UpdateInspectionSchedule();

            InspectionSchedule loaded = new InspectionSchedule { InspectionScheduleKey = s.InspectionScheduleKey };
            Result result = loaded.LoadByKey();
            Assert.False(result.IsNoDataFound);
            Assert.Equal(3, loaded.TimeInterval);
            Assert.Equal("HYD-002", loaded.Asset.ID);

            DBOperativeCollection filter = new DBOperativeCollection();
            filter.Add(new IDOperativeByCommonID("AssetManagement", "InspectionSchedule.Asset", ComparisonOperator.EqualTo, 102));
            filter.Add(new IDOperativeByCommonID("AssetManagement", "InspectionSchedule.AssignedTo.EmployeeID", ComparisonOperator.EqualTo, "QA-" + s.InspectionScheduleKey));
            InspectionScheduleCollection schedules = new InspectionScheduleCollection();
            schedules.Load(filter);
            Assert.Equal(new[] { s.InspectionScheduleKey }, schedules.Select(x => x.InspectionScheduleKey));
        }

        [Fact]
        public void LoadByIdFindsTheNaturalKeyAndReportsNoData()
        {
            AssetInspectionType type = new AssetInspectionType { InspectionType = "oil change" };
            type.AssetType.AssetType = 121;
            Assert.False(type.LoadByID().IsNoDataFound);
            Assert.Equal(4, type.InspectionTypeKey);

            AssetInspectionType other = new AssetInspectionType { InspectionType = "Oil Change" };
            other.AssetType.AssetType = 120;
            Assert.True(other.LoadByID().IsNoDataFound);
        }

        [Fact]
        public void GroupGenerationCoversTheGroupAndItsExpiredAsset()
        {
            GroupInspectionSchedule g = new GroupInspectionSchedule { GroupInspectionScheduleKey = 2 };
            g.LoadByKey();
            Assert.Equal("SOUTH", g.AssetGroup.AssetGroupID);
            Assert.Contains(g.AssetGroup.GroupAssets, a => a.Asset.ExpireDate > NullDefault.DateTimeDefault && a.Asset.ExpireDate < DateTime.Today);

            GroupInspectionSchedule created = new GroupInspectionSchedule { TimeInterval = 1, ScheduleType = "W", NextScheduledDate = new DateTime(2027, 6, 7), InspectionType = 3 };
            created.AssetGroup.AssetGroupID = "NORTH";
            created.AssetType.AssetType = 120;
            created.AddGroupInspSchedule();
            DataTable table = new DataTable();
            Result result = new GroupInspectionSchedule().GenerateGroupInspections(created.GroupInspectionScheduleKey, new DateTime(2027, 6, 14), new User(), ref table);
            Assert.True(result.IsSuccess);
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("NORTH", table.Rows[0]["gcAssetGroup"]);
        }

        [Fact]
        public void InspectionTypeTableIsFoundForTheServiceCodeOrName()
        {
            Assert.Equal("Welririx.AssetManagement.AssetInspectionType", BaseClassUtil.GetAssetInspectionTypeTableMoniker(120, "S"));
            Assert.Equal("Welririx.AssetManagement.AssetInspectionType", BaseClassUtil.GetAssetInspectionTypeTableMoniker(121, "Service"));
            Assert.Null(BaseClassUtil.GetAssetInspectionTypeTableMoniker(120, "Condition"));
            Assert.Null(BaseClassUtil.GetAssetInspectionTypeTableMoniker(999, "S"));
        }
    }
}
