/*
 * Declares the contracts for asset types, assets, asset groups, and single and group inspection
 * schedules. It also holds the system asset-type codes and the inspection-source code the
 * schedules use. The concrete classes in this namespace implement these contracts, and the applets
 * reach components through them, for example IAssetGroup in the group viewer. Two empty marker
 * classes give the Events and Users namespaces a type each.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;

namespace Welririx.AssetManagement
{
    /// <summary>The six system asset types.</summary>
    public enum SystemAssetTypes
    {
        /// <summary>
        /// AssetTypeDefinition.IsSystemType tests an asset-type code against exactly these six
        /// values, so 114 through 119 are system types and any other code is not.
        /// </summary>
        ASSET_TYPE_EXTERNAL_ASSET = 114,
        ASSET_TYPE_FAC_ASSET = 115,
        ASSET_TYPE_ITEM = 116,
        ASSET_TYPE_PROPERTY = 117,
        ASSET_TYPE_SYSTEM_ASSET = 118,
        ASSET_TYPE_VEHICLE = 119
    }

    /// <summary>Inspection source codes as stored on schedules.</summary>
    public static class AssetInspectionSource
    {
        #region Fields
        /// <summary>Service schedules, the ones the lookups list.</summary>
        public const string AssetManagement = "S";
        /// <summary>Group schedules saved in the group viewer; Service too, so the group lookup still lists them.</summary>
        public const string DBSource_G = "S";
        #endregion Fields
    }

    public interface IAssetType : IComponent
    {
        int AssetType { get; set; }
        /// <summary>
        /// In AssetTypeDefinition, reading Description, FullDisplayName or AppletMoniker loads the
        /// row for the current code when it has not been read yet.
        /// </summary>
        string Description { get; }
        string FullDisplayName { get; }
        string AppletMoniker { get; }
        bool IsSystemType();
        bool DoesSupportUsage();
    }

    public interface IAsset : IComponent
    {
        int AssetKey { get; set; }
        string ID { get; set; }
        IAssetType AssetType { get; }
        DateTime ExpireDate { get; set; }
        object Detail { get; }
        string GetFormattedAssetID();
    }

    public interface IAssetTypeCollection
    {
        IEnumerable<IAssetType> PurchasedAssetTypes { get; }
        Result Load();
    }

    public interface IAssetList
    {
        string ListId { get; set; }
        IAssetTypeCollection CreateAssetTypeList();
    }

    public interface IAssetGroupItem
    {
        IAsset Asset { get; }
    }

    public interface IAssetGroup : IComponent
    {
        int GroupKey { get; set; }
        string AssetGroupID { get; set; }
        IEnumerable<IAssetGroupItem> GroupAssets { get; }
        /// <summary>
        /// AssetGroup.Load looks the group up by AssetGroupID when that is set, and by GroupKey
        /// otherwise.
        /// </summary>
        Result Load();
    }

    public interface IInspectionSchedule : IComponent
    {
        int InspectionScheduleKey { get; set; }
        IAsset Asset { get; }
        string InspectionSource { get; set; }
        int InspectionType { get; set; }
        Employee AssignedTo { get; }
        Responsibility Responsibility { get; }
        bool ValidOnWeekday { get; set; }
        bool ValidOnWeekend { get; set; }
        int TimeInterval { get; set; }
        decimal UsageInterval { get; set; }
        Result AddInspectionSchedule();
        Result UpdateInspectionSchedule();
        /// <summary>
        /// InspectionSchedule fills the passed table in place, adding any missing columns and one
        /// row per generated inspection.
        /// </summary>
        Result GenerateInspections(int inspectionScheduleKey, DateTime dueDate, User user, ref DataTable inspections);
    }

    public interface IGroupInspectionSchedule : IComponent
    {
        int GroupInspectionScheduleKey { get; set; }
        IAssetGroup AssetGroup { get; }
        IAssetType AssetType { get; }
        string InspectionSource { get; set; }
        int InspectionType { get; set; }
        Employee AssignedTo { get; }
        Responsibility Responsibility { get; }
        bool ValidOnWeekday { get; set; }
        bool ValidOnWeekend { get; set; }
        int TimeInterval { get; set; }
        void Clear();
        Result AddGroupInspSchedule();
        Result UpdateGroupInspSchedule();
        /// <summary>
        /// The group form does the same and also writes the asset group's ID into each row.
        /// </summary>
        Result GenerateGroupInspections(int groupInspectionScheduleKey, DateTime dueDate, User user, ref DataTable inspections);
    }

    /// <summary>
    /// Enumerates the concrete schedule class rather than the interface. Load takes a filter built
    /// from DB operatives.
    /// </summary>
    public interface IInspectionScheduleCollection : IComponent, IEnumerable<InspectionSchedule>
    {
        Result Load(Welririx.Core.Data.DBOperativeCollection filter);
    }

    public interface IGroupInspectionScheduleCollection : IComponent, IEnumerable<GroupInspectionSchedule>
    {
        Result Load(Welririx.Core.Data.DBOperativeCollection filter);
    }
}

namespace Welririx.AssetManagement.Events
{
    /// <summary>
    /// An empty type, so that this namespace holds at least one type.
    /// </summary>
    internal static class NamespaceMarker { }
}

namespace Welririx.AssetManagement.Users
{
    internal static class NamespaceMarker { }
}
