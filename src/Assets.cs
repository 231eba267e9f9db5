using System;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.AssetManagement
{
    /// <summary>An asset type. Set the code alone; the rest is read from its row on first use.</summary>
    public class AssetTypeDefinition : Component, IAssetType
    {
        private static readonly EntityMap s_Map = new EntityMap("AssetType", "AssetType")
            .Map("AssetType", "ASSETTYPE").Map("Description", "DESCRIPTION").Map("SupportsUsage", "USAGE")
            .Map("Purchased", "PURCHASED").Map("AppletMoniker", "APPLETMONIKER");

        private int m_LoadedType;
        private string m_Description = "";
        private bool m_SupportsUsage;
        private bool m_Purchased;
        private string m_AppletMoniker = "";

        protected override EntityMap EntityMap { get { return s_Map; } }

        public int AssetType { get; set; }

        public string Description { get { EnsureLoaded(); return m_Description; } set { m_Description = value; } }
        public bool SupportsUsage { get { EnsureLoaded(); return m_SupportsUsage; } set { m_SupportsUsage = value; } }
        public bool Purchased { get { EnsureLoaded(); return m_Purchased; } set { m_Purchased = value; } }
        public string AppletMoniker { get { EnsureLoaded(); return m_AppletMoniker; } set { m_AppletMoniker = value; } }
        public string FullDisplayName { get { return Description + " (" + AssetType + ")"; } }

        private void EnsureLoaded()
        {
            if (m_LoadedType == AssetType) return;
            m_LoadedType = AssetType;
            if (LoadByKey().IsNoDataFound)
            {
                m_Description = m_AppletMoniker = "";
                m_SupportsUsage = m_Purchased = false;
            }
        }

        protected override void OnLoaded()
        {
            m_LoadedType = AssetType;
        }

        public bool IsSystemType()
        {
            return Enum.IsDefined(typeof(SystemAssetTypes), AssetType);
        }

        public bool DoesSupportUsage()
        {
            return SupportsUsage;
        }
    }

    public class AssetTypeCollection : ComponentCollection<AssetTypeDefinition>, IAssetTypeCollection
    {
        public IEnumerable<IAssetType> PurchasedAssetTypes
        {
            get { return this.Where(t => t.Purchased).Cast<IAssetType>().ToList(); }
        }
    }

    /// <summary>Lists of asset types; "AllAssets" is every type.</summary>
    public class AssetList : IAssetList
    {
        public string ListId { get; set; }

        public IAssetTypeCollection CreateAssetTypeList()
        {
            AssetTypeCollection types = new AssetTypeCollection();
            types.Load();
            return types;
        }
    }

    /// <summary>The usage unit of an asset, reached as "TotalUsageUOM.Code".</summary>
    public class AssetDetail : Component
    {
        public UnitOfMeasure TotalUsageUOM { get; } = new UnitOfMeasure();
    }

    public class UnitOfMeasure
    {
        public string Code { get; set; } = "";
    }

    public class Asset : Component, IAsset
    {
        private static readonly EntityMap s_Map = new EntityMap("Asset", "AssetKey", "ID", "AssetType.AssetType")
            .Map("AssetKey", "COMPKEY").Map("ID", "UNITID").Map("AssetType.AssetType", "COMPTYPE")
            .Map("ExpireDate", "EXPIREDATE").Map("UsageUOM", "USAGEUOM");

        private readonly AssetTypeDefinition m_AssetType = new AssetTypeDefinition();
        private bool m_Loaded;

        protected override EntityMap EntityMap { get { return s_Map; } }

        public int AssetKey { get; set; }
        public string ID { get; set; } = "";
        public IAssetType AssetType { get { return m_AssetType; } }
        public DateTime ExpireDate { get; set; }
        public string UsageUOM { get; set; } = "";

        protected override void OnLoaded()
        {
            m_Loaded = true;
        }

        /// <summary>The asset's details; the asset is read first when only its key is set.</summary>
        public object Detail
        {
            get
            {
                if (!m_Loaded && AssetKey > 0) LoadByKey();
                AssetDetail detail = new AssetDetail();
                detail.TotalUsageUOM.Code = UsageUOM;
                return detail;
            }
        }

        public string GetFormattedAssetID()
        {
            return ID.Trim().ToUpperInvariant();
        }
    }

    public class AssetGroupItem : Component, IAssetGroupItem
    {
        private static readonly EntityMap s_Map = new EntityMap("AssetGroupItem", "ItemKey")
            .Map("ItemKey", "ITEMKEY").Map("GroupKey", "GROUPKEY").Map("Asset.AssetKey", "COMPKEY");

        private readonly Asset m_Asset = new Asset();

        protected override EntityMap EntityMap { get { return s_Map; } }

        public int ItemKey { get; set; }
        public int GroupKey { get; set; }
        public IAsset Asset { get { return m_Asset; } }

        protected override void OnLoaded()
        {
            m_Asset.LoadByKey();
        }
    }

    public class AssetGroupItemCollection : ComponentCollection<AssetGroupItem>
    {
    }

    public class AssetGroup : Component, IAssetGroup
    {
        private static readonly EntityMap s_Map = new EntityMap("AssetGroup", "GroupKey", "AssetGroupID")
            .Map("GroupKey", "GROUPKEY").Map("AssetGroupID", "GROUPID").Map("Description", "DESCRIPTION");

        protected override EntityMap EntityMap { get { return s_Map; } }

        public int GroupKey { get; set; }
        public string AssetGroupID { get; set; } = "";
        public string Description { get; set; } = "";

        /// <summary>Loads by the group ID when one is set, else by key.</summary>
        public Result Load()
        {
            if (!string.IsNullOrEmpty(AssetGroupID))
            {
                Result result = LoadByID();
                if (result.IsNoDataFound) GroupKey = 0;
                return result;
            }
            return GroupKey > 0 ? LoadByKey() : Result.NoDataFound;
        }

        public IEnumerable<IAssetGroupItem> GroupAssets
        {
            get
            {
                AssetGroupItemCollection items = new AssetGroupItemCollection();
                DBOperativeCollection filter = new DBOperativeCollection();
                filter.Add(new IDOperativeByCommonID("AssetManagement", "AssetGroupItem.GroupKey", ComparisonOperator.EQ, GroupKey));
                items.Load(filter);
                return items.Cast<IAssetGroupItem>().ToList();
            }
        }
    }

    /// <summary>The inspection-type table of Service inspections.</summary>
    public class AssetInspectionType : Component
    {
        private static readonly EntityMap s_Map = new EntityMap("AssetInspectionType", "InspectionTypeKey", "InspectionType", "AssetType.AssetType")
            .Map("InspectionTypeKey", "INSPTYPEKEY").Map("InspectionType", "INSPTYPE").Map("AssetType.AssetType", "COMPTYPE");

        private readonly AssetTypeDefinition m_AssetType = new AssetTypeDefinition();

        protected override EntityMap EntityMap { get { return s_Map; } }

        public int InspectionTypeKey { get; set; }
        public string InspectionType { get; set; } = "";
        public IAssetType AssetType { get { return m_AssetType; } }
    }

    public class AssetInspectionTypeCollection : ComponentCollection<AssetInspectionType>
    {
    }

    public class Employee
    {
        public string EmployeeID { get; set; } = "";
    }

    public class Responsibility
    {
        public string Code { get; set; } = "";
    }
}
