/*
 * Persists inspection schedules for a single asset or for an asset group, and turns them into
 * inspection rows. ScheduleBase holds the shared schedule fields, maps them to columns through
 * MapShared, and runs the generation loop. InspectionSchedule and GroupInspectionSchedule load
 * their own row, prepare an AssetInspection template that points at the asset or group, and hand
 * it to Generate. Generate copies the template for each due day, inserts each copy, and writes one
 * row per inspection into the caller's table. It then saves the advanced next scheduled date back
 * on the schedule.
 */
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
        #region Fields
        /// <summary>Result code of a schedule whose time interval is zero.</summary>
        public const long TIME_INTERVAL_ZERO = 68000;

        private readonly Employee m_AssignedTo = new Employee();
        private readonly Responsibility m_Responsibility = new Responsibility();
        private string m_InspectionSource = string.Empty;
        private int m_InspectionType;
        /// <summary>
        /// A new schedule reschedules from the scheduled date, counts its interval in days, and,
        /// through m_ValidOnWeekday and m_ValidOnWeekend below, is valid on weekdays only.
        /// </summary>
        private string m_RescheduleBy = "S";
        private string m_ScheduleType = "D";
        private int m_TimeInterval;
        /// <summary>
        /// Where Generate starts; at its default it falls back to today's date. After a run that
        /// generated anything, it holds the first step not generated.
        /// </summary>
        private DateTime m_NextScheduledDate;
        private DateTime m_CycleFrom;
        private DateTime m_CycleTo;
        private bool m_ValidOnWeekday = true;
        private bool m_ValidOnWeekend;
        private bool m_ValidOnHolidays;
        private bool m_EndOfMonth;
        private bool m_OnHold;
        /// <summary>
        /// Generate stops before any day after this date, and the default value means no expiry.
        /// </summary>
        private DateTime m_ExpireDate;
        private string m_AddedBy = string.Empty;
        #endregion Fields

        #region Properties
        public string InspectionSource
        {
            get { return m_InspectionSource; }
            set { m_InspectionSource = value; }
        }

        public int InspectionType
        {
            get { return m_InspectionType; }
            set { m_InspectionType = value; }
        }

        public Employee AssignedTo
        {
            get { return m_AssignedTo; }
        }

        public Responsibility Responsibility
        {
            get { return m_Responsibility; }
        }

        /// <summary>"S" reschedules from the scheduled date, "C" from the completion date.</summary>
        public string RescheduleBy
        {
            get { return m_RescheduleBy; }
            set { m_RescheduleBy = value; }
        }

        /// <summary>Unit of the time interval: "D" days, "W" weeks, "M" months, "Y" years.</summary>
        public string ScheduleType
        {
            get { return m_ScheduleType; }
            set { m_ScheduleType = value; }
        }

        public int TimeInterval
        {
            get { return m_TimeInterval; }
            set { m_TimeInterval = value; }
        }

        public DateTime NextScheduledDate
        {
            get { return m_NextScheduledDate; }
            set { m_NextScheduledDate = value; }
        }

        public DateTime CycleFrom
        {
            get { return m_CycleFrom; }
            set { m_CycleFrom = value; }
        }

        public DateTime CycleTo
        {
            get { return m_CycleTo; }
            set { m_CycleTo = value; }
        }

        public bool ValidOnWeekday
        {
            get { return m_ValidOnWeekday; }
            set { m_ValidOnWeekday = value; }
        }

        public bool ValidOnWeekend
        {
            get { return m_ValidOnWeekend; }
            set { m_ValidOnWeekend = value; }
        }

        public bool ValidOnHolidays
        {
            get { return m_ValidOnHolidays; }
            set { m_ValidOnHolidays = value; }
        }

        public bool EndOfMonth
        {
            get { return m_EndOfMonth; }
            set { m_EndOfMonth = value; }
        }

        public bool OnHold
        {
            get { return m_OnHold; }
            set { m_OnHold = value; }
        }

        public DateTime ExpireDate
        {
            get { return m_ExpireDate; }
            set { m_ExpireDate = value; }
        }

        public string AddedBy
        {
            get { return m_AddedBy; }
            set { m_AddedBy = value; }
        }
        #endregion Properties

        #region Protected Methods
        /// <summary>
        /// Appends the shared column mappings to a map a subclass has started and returns it. Each
        /// subclass's static map thus covers both its own and the shared columns.
        /// </summary>
        protected static EntityMap MapShared(EntityMap map)
        {
            return map.Map("InspectionSource", "INSPSOURCE").Map("InspectionType", "INSPTYPE")
                .Map("AssignedTo.EmployeeID", "ASSIGNEDTO").Map("Responsibility.Code", "RESPONSIBILITY")
                .Map("RescheduleBy", "RESCHEDBY").Map("ScheduleType", "SCHEDTYPE").Map("TimeInterval", "TIMEINTERVAL")
                .Map("NextScheduledDate", "NEXTSCHED").Map("CycleFrom", "CYCLEFROM").Map("CycleTo", "CYCLETO")
                .Map("ValidOnWeekday", "WEEKDAY").Map("ValidOnWeekend", "WEEKEND").Map("ValidOnHolidays", "HOLIDAYS")
                .Map("EndOfMonth", "ENDOFMONTH").Map("OnHold", "ONHOLD").Map("ExpireDate", "EXPIREDATE").Map("AddedBy", "ADDBY");
        }

        /// <summary>A new inspection of this schedule's source, type and people.</summary>
        protected AssetInspection NewInspection()
        {
            // Values are copied into the new inspection's own Employee and Responsibility objects,
            // so later changes to the schedule's objects do not reach it.
            AssetInspection inspection = new AssetInspection();
            inspection.InspectionSource = InspectionSource;
            inspection.InspectionType = InspectionType;
            inspection.AssignedTo.EmployeeID = AssignedTo.EmployeeID;
            inspection.Responsibility.Code = Responsibility.Code;
            return inspection;
        }

        /// <summary>
        /// Inspections from the next scheduled date up to the due date, one time interval apart;
        /// none when on hold or past the expire date. The next scheduled date moves past the last
        /// one generated. Each inspection adds a row to the caller's table.
        /// </summary>
        protected Result Generate(DateTime dueDate, AssetInspection template, DataTable inspections, string assetGroupID)
        {
            // Checked before anything else, because with a zero interval Advance would return the
            // same date and the loop below would never end. The caller's table is left untouched
            // in this case.
            if (TimeInterval == 0)
                return new Result(TIME_INTERVAL_ZERO, ResultSeverity.Error, "The time interval cannot be zero.");
            // Adds any missing result columns, so a table shared across several schedules gets
            // them only once. gcInspNo and gcAssetType are int, gcNextSchedDateTime is DateTime,
            // and the rest are string.
            foreach (string column in new string[] { "gcInspNo", "gcAssetType", "gcInspSource", "gcInspType", "gcNextSchedDateTime", "gcAssetGroup" })
            {
                if (!inspections.Columns.Contains(column))
                    inspections.Columns.Add(column, column == "gcInspNo" || column == "gcAssetType" ? typeof(int)
                        : column == "gcNextSchedDateTime" ? typeof(DateTime) : typeof(string));
            }
            // A schedule on hold returns success without generating anything, but the columns have
            // already been added.
            if (OnHold)
                return Result.Success;

            Result result = Result.Success;
            // Read once, before the loop, only for the type name written into each row.
            AssetInspectionType inspectionType = new AssetInspectionType();
            inspectionType.InspectionTypeKey = InspectionType;
            inspectionType.LoadByKey();
            // Starts from NextScheduledDate when it is later than the framework's null date,
            // otherwise from today.
            DateTime date = NextScheduledDate > NullDefault.DateTimeDefault ? NextScheduledDate : ServerApplication.GetDateToday();
            bool generated = false;
            // Steps are counted from date, not from the shifted day, so moving a Saturday step to
            // Monday does not push later steps. Example: 7-day interval, weekdays only, starting
            // on a Saturday S with due date S+20. Steps S, S+7 and S+14 give inspections on the
            // Mondays S+2, S+9 and S+16, and S+21 ends the loop and becomes the next scheduled
            // date.
            while (date <= dueDate)
            {
                DateTime day = NextValidDay(date);
                // Stops, rather than skips, when the shifted day is past the expire date or past
                // the due date. If earlier steps generated anything, the step that stopped the
                // loop becomes the next scheduled date. Example: with weekdays only, a Saturday
                // step on the due date moves to Monday, two days late, and ends the run.
                if ((ExpireDate > NullDefault.DateTimeDefault && day > ExpireDate) || day > dueDate)
                    break;
                // Each inspection is a copy of the template carrying this day as its scheduled
                // date. The insert result is combined into result, and the row is written with the
                // inspection's key as gcInspNo and the literal source name Service.
                AssetInspection inspection = template.CopyFor(day);
                result += inspection.Add();
                inspections.Rows.Add(inspection.InspectionKey, inspection.AssetType.AssetType, "Service",
                    inspectionType.InspectionType, day, assetGroupID);
                generated = true;
                date = Advance(date);
            }
            // NextScheduledDate changes and the schedule is saved only when at least one
            // inspection was generated. A run with nothing due leaves the row untouched.
            if (generated)
            {
                NextScheduledDate = date;
                result += Update();
            }
            return result;
        }
        #endregion Protected Methods

        #region Private Methods
        private DateTime Advance(DateTime date)
        {
            // A null ScheduleType counts as days, and any code other than W, M or Y also means
            // days. AddMonths keeps the day where it can and otherwise uses the month's last day.
            // For example, Jan 31 plus one month is Feb 28 (29 in a leap year), and the next step
            // then counts from that day.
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
            // With neither weekdays nor weekends allowed, no day could qualify, so the date is
            // returned unchanged instead of searching forever.
            if (!ValidOnWeekday && !ValidOnWeekend)
                return date;
            // Moves forward one day at a time. Weekdays only turns Saturday and Sunday into the
            // following Monday, and weekends only turns a weekday into the next Saturday.
            while (!(date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday ? ValidOnWeekend : ValidOnWeekday))
                date = date.AddDays(1);
            return date;
        }
        #endregion Private Methods
    }

    public class InspectionSchedule : ScheduleBase, IInspectionSchedule
    {
        #region Fields
        /// <summary>
        /// Besides the shared columns, COMPKEY, COMPTYPE and UNITID fill the owned Asset's key,
        /// type code and ID directly.
        /// </summary>
        private static readonly EntityMap s_Map = MapShared(new EntityMap("InspectionSchedule", "InspectionScheduleKey")
            .Map("InspectionScheduleKey", "INSPSCHEDKEY").Map("Asset.AssetKey", "COMPKEY")
            .Map("Asset.AssetType.AssetType", "COMPTYPE").Map("Asset.ID", "UNITID")
            .Map("UsageInterval", "USAGEINTERVAL").Map("LastCompletedDate", "LASTCOMPLETED"));

        private readonly Asset m_Asset = new Asset();
        private int m_InspectionScheduleKey;
        private decimal m_UsageInterval;
        private DateTime m_LastCompletedDate;
        #endregion Fields

        #region Properties
        protected override EntityMap EntityMap
        {
            get { return s_Map; }
        }

        public int InspectionScheduleKey
        {
            get { return m_InspectionScheduleKey; }
            set { m_InspectionScheduleKey = value; }
        }

        public IAsset Asset
        {
            get { return m_Asset; }
        }

        public decimal UsageInterval
        {
            get { return m_UsageInterval; }
            set { m_UsageInterval = value; }
        }

        public DateTime LastCompletedDate
        {
            get { return m_LastCompletedDate; }
            set { m_LastCompletedDate = value; }
        }
        #endregion Properties

        #region Public Methods
        public Result AddInspectionSchedule()
        {
            return Insert();
        }

        public Result UpdateInspectionSchedule()
        {
            return Update();
        }

        /// <summary>
        /// Loads the schedule by the given key and returns NoDataFound when it is missing. It then
        /// builds a template tied to this schedule, its asset and the asset's type, and the group
        /// column of each row is left empty.
        /// </summary>
        public Result GenerateInspections(int inspectionScheduleKey, DateTime dueDate, User user, ref DataTable inspections)
        {
            InspectionScheduleKey = inspectionScheduleKey;
            Result result = LoadByKey();
            if (result.IsNoDataFound)
                return result;
            AssetInspection template = NewInspection();
            template.InspectionScheduleKey = InspectionScheduleKey;
            template.Asset.AssetKey = Asset.AssetKey;
            template.AssetType.AssetType = Asset.AssetType.AssetType;
            return Generate(dueDate, template, inspections, "");
        }
        #endregion Public Methods
    }

    public class GroupInspectionSchedule : ScheduleBase, IGroupInspectionSchedule
    {
        #region Fields
        private static readonly EntityMap s_Map = MapShared(new EntityMap("GroupInspectionSchedule", "GroupInspectionScheduleKey")
            .Map("GroupInspectionScheduleKey", "GRPINSPSCHEDKEY").Map("AssetGroup.GroupKey", "GROUPKEY")
            .Map("AssetType.AssetType", "COMPTYPE"));

        private readonly AssetGroup m_AssetGroup = new AssetGroup();
        private readonly AssetTypeDefinition m_AssetType = new AssetTypeDefinition();
        private int m_GroupInspectionScheduleKey;
        #endregion Fields

        #region Properties
        protected override EntityMap EntityMap
        {
            get { return s_Map; }
        }

        public int GroupInspectionScheduleKey
        {
            get { return m_GroupInspectionScheduleKey; }
            set { m_GroupInspectionScheduleKey = value; }
        }

        public IAssetGroup AssetGroup
        {
            get { return m_AssetGroup; }
        }

        public IAssetType AssetType
        {
            get { return m_AssetType; }
        }
        #endregion Properties

        #region Public Methods
        /// <summary>
        /// The group ID is cleared too, because AssetGroup.Load prefers an ID over a key and a
        /// leftover ID would pick the previous group.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            m_AssetGroup.AssetGroupID = string.Empty;
        }

        /// <summary>Adds the schedule; nothing is written when its asset group does not exist.</summary>
        public Result AddGroupInspSchedule()
        {
            // Since Load uses AssetGroupID when it is set, a group given only by its ID has its
            // row read before GROUPKEY is written.
            Result result = LoadAssetGroup();
            if (!result.IsSuccess)
                return result;
            return Insert();
        }

        /// <summary>Updates the schedule; nothing is written when its asset group does not exist.</summary>
        public Result UpdateGroupInspSchedule()
        {
            Result result = LoadAssetGroup();
            if (!result.IsSuccess)
                return result;
            return Update();
        }

        public Result GenerateGroupInspections(int groupInspectionScheduleKey, DateTime dueDate, User user, ref DataTable inspections)
        {
            GroupInspectionScheduleKey = groupInspectionScheduleKey;
            Result result = LoadByKey();
            if (result.IsNoDataFound)
                return result;
            AssetInspection template = NewInspection();
            template.GroupInspectionScheduleKey = GroupInspectionScheduleKey;
            template.AssetGroup.GroupKey = AssetGroup.GroupKey;
            template.AssetType.AssetType = AssetType.AssetType;
            // Rows get the group's ID, which OnLoaded read when the schedule was loaded.
            return Generate(dueDate, template, inspections, AssetGroup.AssetGroupID);
        }
        #endregion Public Methods

        #region Protected Methods
        /// <summary>Reads the group's ID after a load.</summary>
        protected override void OnLoaded()
        {
            // Clearing the ID first makes Load read the group by the GROUPKEY just loaded, not by
            // an ID left from an earlier schedule.
            m_AssetGroup.AssetGroupID = string.Empty;
            m_AssetGroup.Load();
        }
        #endregion Protected Methods

        #region Private Methods
        /// <summary>Finds the asset group by its ID; an error naming the ID when there is none.</summary>
        private Result LoadAssetGroup()
        {
            // Only NoDataFound is turned into an error, with result code 0. When neither an ID nor
            // a key is set, the message has an empty group name.
            if (m_AssetGroup.Load().IsNoDataFound)
                return new Result(0, ResultSeverity.Error, "Asset group " + m_AssetGroup.AssetGroupID + " does not exist.");
            return Result.Success;
        }
        #endregion Private Methods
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
        #region Fields
        /// <summary>
        /// Besides the keys of its schedule, asset and group, the row stores the scheduled date and
        /// copies of the schedule's source, type, assignee and responsibility.
        /// </summary>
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
        private int m_InspectionKey;
        private int m_InspectionScheduleKey;
        private int m_GroupInspectionScheduleKey;
        private string m_InspectionSource = string.Empty;
        private int m_InspectionType;
        private DateTime m_ScheduledDate;
        #endregion Fields

        #region Properties
        protected override EntityMap EntityMap
        {
            get { return s_Map; }
        }

        public int InspectionKey
        {
            get { return m_InspectionKey; }
            set { m_InspectionKey = value; }
        }

        public int InspectionScheduleKey
        {
            get { return m_InspectionScheduleKey; }
            set { m_InspectionScheduleKey = value; }
        }

        public int GroupInspectionScheduleKey
        {
            get { return m_GroupInspectionScheduleKey; }
            set { m_GroupInspectionScheduleKey = value; }
        }

        public IAsset Asset
        {
            get { return m_Asset; }
        }

        public IAssetType AssetType
        {
            get { return m_AssetType; }
        }

        public IAssetGroup AssetGroup
        {
            get { return m_AssetGroup; }
        }

        public string InspectionSource
        {
            get { return m_InspectionSource; }
            set { m_InspectionSource = value; }
        }

        public int InspectionType
        {
            get { return m_InspectionType; }
            set { m_InspectionType = value; }
        }

        public Employee AssignedTo
        {
            get { return m_AssignedTo; }
        }

        public Responsibility Responsibility
        {
            get { return m_Responsibility; }
        }

        public DateTime ScheduledDate
        {
            get { return m_ScheduledDate; }
            set { m_ScheduledDate = value; }
        }
        #endregion Properties

        #region Protected Methods
        /// <summary>Reads the asset and the group the inspection is for.</summary>
        protected override void OnLoaded()
        {
            // Each linked object is read only when its key is positive. An inspection from a
            // single-asset schedule therefore reads its asset, and one from a group schedule reads
            // its group.
            if (m_Asset.AssetKey > 0)
                m_Asset.LoadByKey();
            if (m_AssetGroup.GroupKey > 0)
                m_AssetGroup.Load();
        }
        #endregion Protected Methods

        #region Internal Methods
        internal AssetInspection CopyFor(DateTime scheduledDate)
        {
            // MemberwiseClone is shallow: the copy shares the template's Asset, AssetType,
            // AssetGroup, AssignedTo and Responsibility objects and starts with the template's
            // InspectionKey. Only ScheduledDate is set on it.
            AssetInspection copy = (AssetInspection)MemberwiseClone();
            copy.ScheduledDate = scheduledDate;
            return copy;
        }

        internal Result Add()
        {
            return Insert();
        }
        #endregion Internal Methods
    }
}
