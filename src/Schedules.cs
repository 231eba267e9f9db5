using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Security;

namespace Welririx.AssetManagement
{
    /// <summary>What single and group inspection schedules share, and how they generate inspections.</summary>
    public abstract class ScheduleBase : Component
    {
        /// <summary>Result code of a schedule whose time interval is zero.</summary>
        public const long TIME_INTERVAL_ZERO = 68000;

        private readonly Employee m_AssignedTo = new Employee();
        private readonly Responsibility m_Responsibility = new Responsibility();

        protected static EntityMap MapShared(EntityMap map)
        {
            return map.Map("InspectionSource", "INSPSOURCE").Map("InspectionType", "INSPTYPE")
                .Map("AssignedTo.EmployeeID", "ASSIGNEDTO").Map("Responsibility.Code", "RESPONSIBILITY")
                .Map("RescheduleBy", "RESCHEDBY").Map("ScheduleType", "SCHEDTYPE").Map("TimeInterval", "TIMEINTERVAL")
                .Map("NextScheduledDate", "NEXTSCHED").Map("CycleFrom", "CYCLEFROM").Map("CycleTo", "CYCLETO")
                .Map("ValidOnWeekday", "WEEKDAY").Map("ValidOnWeekend", "WEEKEND").Map("ValidOnHolidays", "HOLIDAYS")
                .Map("EndOfMonth", "ENDOFMONTH").Map("OnHold", "ONHOLD").Map("ExpireDate", "EXPIREDATE").Map("AddedBy", "ADDBY");
        }

        public string InspectionSource { get; set; } = "";
        public int InspectionType { get; set; }
        public Employee AssignedTo { get { return m_AssignedTo; } }
        public Responsibility Responsibility { get { return m_Responsibility; } }
        /// <summary>"S" reschedules from the scheduled date, "C" from the completion date.</summary>
        public string RescheduleBy { get; set; } = "S";
        /// <summary>Unit of the time interval: "D" days, "W" weeks, "M" months, "Y" years.</summary>
        public string ScheduleType { get; set; } = "D";
        public int TimeInterval { get; set; }
        public DateTime NextScheduledDate { get; set; }
        public DateTime CycleFrom { get; set; }
        public DateTime CycleTo { get; set; }
        public bool ValidOnWeekday { get; set; } = true;
        public bool ValidOnWeekend { get; set; }
        public bool ValidOnHolidays { get; set; }
        public bool EndOfMonth { get; set; }
        public bool OnHold { get; set; }
        public DateTime ExpireDate { get; set; }
        public string AddedBy { get; set; } = "";

        /// <summary>A new inspection of this schedule's source, type and people.</summary>
        protected AssetInspection NewInspection()
        {
            AssetInspection inspection = new AssetInspection { InspectionSource = InspectionSource, InspectionType = InspectionType };
            inspection.AssignedTo.EmployeeID = AssignedTo.EmployeeID;
            inspection.Responsibility.Code = Responsibility.Code;
            return inspection;
        }

        private DateTime Advance(DateTime date)
        {
            switch ((ScheduleType ?? "D").Trim().ToUpperInvariant())
            {
                case "W": return date.AddDays(7 * TimeInterval);
                case "M": return date.AddMonths(TimeInterval);
                case "Y": return date.AddYears(TimeInterval);
                default: return date.AddDays(TimeInterval);
            }
        }

        /// <summary>The date itself, or the next day the schedule is valid on.</summary>
        private DateTime NextValidDay(DateTime date)
        {
            if (!ValidOnWeekday && !ValidOnWeekend) return date;
            while (!(date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday ? ValidOnWeekend : ValidOnWeekday))
                date = date.AddDays(1);
            return date;
        }

        /// <summary>
        /// Inspections from the next scheduled date up to the due date, one time interval apart;
        /// none when on hold or past the expire date. The next scheduled date moves past the last
        /// one generated. Each inspection adds a row to the caller's table.
        /// </summary>
        protected Result Generate(DateTime dueDate, AssetInspection template, DataTable inspections, string assetGroupID)
        {
            if (TimeInterval == 0)
                return new Result(TIME_INTERVAL_ZERO, ResultSeverity.Error, "The time interval cannot be zero.");
            foreach (string column in new[] { "gcInspNo", "gcAssetType", "gcInspSource", "gcInspType", "gcNextSchedDateTime", "gcAssetGroup" })
                if (!inspections.Columns.Contains(column))
                    inspections.Columns.Add(column, column == "gcInspNo" || column == "gcAssetType" ? typeof(int)
                        : column == "gcNextSchedDateTime" ? typeof(DateTime) : typeof(string));
            if (OnHold) return Result.Success;

            Result result = Result.Success;
            AssetInspectionType inspectionType = new AssetInspectionType { InspectionTypeKey = InspectionType };
            inspectionType.LoadByKey();
            DateTime date = NextScheduledDate > NullDefault.DateTimeDefault ? NextScheduledDate : ServerApplication.GetDateToday();
            bool generated = false;
            while (date <= dueDate)
            {
                DateTime day = NextValidDay(date);
                if ((ExpireDate > NullDefault.DateTimeDefault && day > ExpireDate) || day > dueDate) break;
                AssetInspection inspection = template.CopyFor(day);
                result += inspection.Add();
                inspections.Rows.Add(inspection.InspectionKey, inspection.AssetType.AssetType, "Service",
                    inspectionType.InspectionType, day, assetGroupID);
                generated = true;
                date = Advance(date);
            }
            if (generated)
            {
                NextScheduledDate = date;
                result += Update();
            }
            return result;
        }
    }

    public class InspectionSchedule : ScheduleBase, IInspectionSchedule
    {
        private static readonly EntityMap s_Map = MapShared(new EntityMap("InspectionSchedule", "InspectionScheduleKey")
            .Map("InspectionScheduleKey", "INSPSCHEDKEY").Map("Asset.AssetKey", "COMPKEY")
            .Map("Asset.AssetType.AssetType", "COMPTYPE").Map("Asset.ID", "UNITID")
            .Map("UsageInterval", "USAGEINTERVAL").Map("LastCompletedDate", "LASTCOMPLETED"));

        private readonly Asset m_Asset = new Asset();

        protected override EntityMap EntityMap { get { return s_Map; } }

        public int InspectionScheduleKey { get; set; }
        public IAsset Asset { get { return m_Asset; } }
        public decimal UsageInterval { get; set; }
        public DateTime LastCompletedDate { get; set; }

        public Result AddInspectionSchedule()
        {
            return Insert();
        }

        public Result UpdateInspectionSchedule()
        {
            return Update();
        }

        public Result GenerateInspections(int inspectionScheduleKey, DateTime dueDate, User user, ref DataTable inspections)
        {
            InspectionScheduleKey = inspectionScheduleKey;
            Result result = LoadByKey();
            if (result.IsNoDataFound) return result;
            AssetInspection template = NewInspection();
            template.InspectionScheduleKey = InspectionScheduleKey;
            template.Asset.AssetKey = Asset.AssetKey;
            template.AssetType.AssetType = Asset.AssetType.AssetType;
            return Generate(dueDate, template, inspections, "");
        }
    }

    public class GroupInspectionSchedule : ScheduleBase, IGroupInspectionSchedule
    {
        private static readonly EntityMap s_Map = MapShared(new EntityMap("GroupInspectionSchedule", "GroupInspectionScheduleKey")
            .Map("GroupInspectionScheduleKey", "GRPINSPSCHEDKEY").Map("AssetGroup.GroupKey", "GROUPKEY")
            .Map("AssetType.AssetType", "COMPTYPE"));

        private readonly AssetGroup m_AssetGroup = new AssetGroup();
        private readonly AssetTypeDefinition m_AssetType = new AssetTypeDefinition();

        protected override EntityMap EntityMap { get { return s_Map; } }

        public int GroupInspectionScheduleKey { get; set; }
        public IAssetGroup AssetGroup { get { return m_AssetGroup; } }
        public IAssetType AssetType { get { return m_AssetType; } }

        /// <summary>Reads the group's ID after a load.</summary>
        protected override void OnLoaded()
        {
            m_AssetGroup.AssetGroupID = "";
            m_AssetGroup.Load();
        }

        public override void Clear()
        {
            base.Clear();
            m_AssetGroup.AssetGroupID = "";
        }

        public Result AddGroupInspSchedule()
        {
            m_AssetGroup.Load();
            return Insert();
        }

        public Result UpdateGroupInspSchedule()
        {
            m_AssetGroup.Load();
            return Update();
        }

        public Result GenerateGroupInspections(int groupInspectionScheduleKey, DateTime dueDate, User user, ref DataTable inspections)
        {
            GroupInspectionScheduleKey = groupInspectionScheduleKey;
            Result result = LoadByKey();
            if (result.IsNoDataFound) return result;
            AssetInspection template = NewInspection();
            template.GroupInspectionScheduleKey = GroupInspectionScheduleKey;
            template.AssetGroup.GroupKey = AssetGroup.GroupKey;
            template.AssetType.AssetType = AssetType.AssetType;
            return Generate(dueDate, template, inspections, AssetGroup.AssetGroupID);
        }
    }

    public class InspectionScheduleCollection : ComponentCollection<InspectionSchedule>, IInspectionScheduleCollection
    {
    }

    public class GroupInspectionScheduleCollection : ComponentCollection<GroupInspectionSchedule>, IGroupInspectionScheduleCollection
    {
    }

    /// <summary>An inspection generated from a schedule.</summary>
    public class AssetInspection : Component
    {
        private static readonly EntityMap s_Map = new EntityMap("AssetInspection", "InspectionKey")
            .Map("InspectionKey", "INSPKEY").Map("InspectionScheduleKey", "INSPSCHEDKEY")
            .Map("GroupInspectionScheduleKey", "GRPINSPSCHEDKEY").Map("Asset.AssetKey", "COMPKEY")
            .Map("AssetType.AssetType", "COMPTYPE").Map("AssetGroup.GroupKey", "GROUPKEY")
            .Map("InspectionSource", "INSPSOURCE").Map("InspectionType", "INSPTYPE")
            .Map("AssignedTo.EmployeeID", "ASSIGNEDTO").Map("Responsibility.Code", "RESPONSIBILITY")
            .Map("ScheduledDate", "SCHEDDATE");

        private readonly Asset m_Asset = new Asset();
        private readonly AssetTypeDefinition m_AssetType = new AssetTypeDefinition();
        private readonly AssetGroup m_AssetGroup = new AssetGroup();
        private readonly Employee m_AssignedTo = new Employee();
        private readonly Responsibility m_Responsibility = new Responsibility();

        protected override EntityMap EntityMap { get { return s_Map; } }

        public int InspectionKey { get; set; }
        public int InspectionScheduleKey { get; set; }
        public int GroupInspectionScheduleKey { get; set; }
        public IAsset Asset { get { return m_Asset; } }
        public IAssetType AssetType { get { return m_AssetType; } }
        public IAssetGroup AssetGroup { get { return m_AssetGroup; } }
        public string InspectionSource { get; set; } = "";
        public int InspectionType { get; set; }
        public Employee AssignedTo { get { return m_AssignedTo; } }
        public Responsibility Responsibility { get { return m_Responsibility; } }
        public DateTime ScheduledDate { get; set; }

        /// <summary>Reads the asset and the group the inspection is for.</summary>
        protected override void OnLoaded()
        {
            if (m_Asset.AssetKey > 0) m_Asset.LoadByKey();
            if (m_AssetGroup.GroupKey > 0) m_AssetGroup.Load();
        }

        internal AssetInspection CopyFor(DateTime scheduledDate)
        {
            AssetInspection copy = (AssetInspection)MemberwiseClone();
            copy.ScheduledDate = scheduledDate;
            return copy;
        }

        internal Result Add()
        {
            return Insert();
        }
    }
}
