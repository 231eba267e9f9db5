/*
 * Holds the persistent asset-side components: asset types, assets, asset groups with their member
 * items, and inspection-type rows. Each is mapped to its table by a static EntityMap whose dotted
 * property paths write columns into owned child objects. Related rows are read on demand: an asset
 * type reads its row the first time a descriptive property is used, and an asset reads itself when
 * Detail is wanted. A group item reads its asset after it is loaded, and a group queries its items
 * each time GroupAssets is read. Employee, Responsibility and UnitOfMeasure each just hold a
 * single code.
 */
using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.AssetManagement
{
    /// <summary>An asset type. Set the code alone; the rest is read from its row on first use.</summary>
    public class AssetTypeDefinition : Component, IAssetType
    {
        #region Fields
        private static readonly EntityMap s_Map = new EntityMap("AssetType", "AssetType")
            .Map("AssetType", "ASSETTYPE").Map("Description", "DESCRIPTION").Map("SupportsUsage", "USAGE")
            .Map("Purchased", "PURCHASED").Map("AppletMoniker", "APPLETMONIKER");

        private int m_AssetType;
        /// <summary>
        /// Code whose row was last read or looked for. EnsureLoaded compares it with AssetType to
        /// decide whether to read again. It starts at 0, so code 0 is never read and its
        /// descriptive properties stay empty.
        /// </summary>
        private int m_LoadedType;
        private string m_Description = string.Empty;
        private bool m_SupportsUsage;
        private bool m_Purchased;
        private string m_AppletMoniker = string.Empty;
        #endregion Fields

        #region Properties
        protected override EntityMap EntityMap
        {
            get { return s_Map; }
        }

        public int AssetType
        {
            get { return m_AssetType; }
            set { m_AssetType = value; }
        }

        public string Description
        {
            get
            {
                EnsureLoaded();
                return m_Description;
            }
            // Setters only store the value. If AssetType differs from the last read code, the next
            // get runs EnsureLoaded, which replaces the value with the row's value or, when there
            // is no row, with empty.
            set { m_Description = value; }
        }

        public bool SupportsUsage
        {
            get
            {
                EnsureLoaded();
                return m_SupportsUsage;
            }
            set { m_SupportsUsage = value; }
        }

        public bool Purchased
        {
            get
            {
                EnsureLoaded();
                return m_Purchased;
            }
            set { m_Purchased = value; }
        }

        public string AppletMoniker
        {
            get
            {
                EnsureLoaded();
                return m_AppletMoniker;
            }
            set { m_AppletMoniker = value; }
        }

        /// <summary>
        /// Reading this can trigger the row read through Description. Code 119 with description D
        /// gives "D (119)".
        /// </summary>
        public string FullDisplayName
        {
            get { return Description + " (" + AssetType + ")"; }
        }
        #endregion Properties

        #region Public Methods
        /// <summary>
        /// True only for the codes 114 to 119 declared in SystemAssetTypes, and no row is read.
        /// </summary>
        public bool IsSystemType()
        {
            return Enum.IsDefined(typeof(SystemAssetTypes), AssetType);
        }

        public bool DoesSupportUsage()
        {
            return SupportsUsage;
        }
        #endregion Public Methods

        #region Protected Methods
        /// <summary>
        /// Marks the current code as read, so after any load that runs this hook, EnsureLoaded does
        /// not read the same row again.
        /// </summary>
        protected override void OnLoaded()
        {
            m_LoadedType = AssetType;
        }
        #endregion Protected Methods

        #region Private Methods
        /// <summary>
        /// Reads the row at most once per code change. The code is recorded before the read, so a
        /// code with no row is not looked up again on every get. In that case the fields are reset,
        /// so values from a previously read type do not remain. Example: AssetType is changed from
        /// 115 to 999 and 999 has no row; Description returns empty, and later gets read nothing
        /// until the code changes.
        /// </summary>
        private void EnsureLoaded()
        {
            if (m_LoadedType == AssetType)
                return;
            m_LoadedType = AssetType;
            if (LoadByKey().IsNoDataFound)
            {
                m_Description = m_AppletMoniker = string.Empty;
                m_SupportsUsage = m_Purchased = false;
            }
        }
        #endregion Private Methods
    }

    public class AssetTypeCollection : ComponentCollection<AssetTypeDefinition>, IAssetTypeCollection
    {
        #region Properties
        /// <summary>
        /// Builds a new list on each get, empty when no type is purchased. Each Purchased read may
        /// first read that type's row through EnsureLoaded.
        /// </summary>
        public IEnumerable<IAssetType> PurchasedAssetTypes
        {
            get
            {
                List<IAssetType> purchased = new List<IAssetType>();
                foreach (AssetTypeDefinition type in this)
                {
                    if (type.Purchased)
                        purchased.Add(type);
                }
                return purchased;
            }
        }
        #endregion Properties
    }

    /// <summary>Lists of asset types; "AllAssets" is every type.</summary>
    public class AssetList : IAssetList
    {
        #region Fields
        private string m_ListId;
        #endregion Fields

        #region Properties
        public string ListId
        {
            get { return m_ListId; }
            set { m_ListId = value; }
        }
        #endregion Properties

        #region Public Methods
        /// <summary>
        /// Returns a newly loaded collection of all asset types on each call. The Result of the
        /// load is not returned to the caller.
        /// </summary>
        public IAssetTypeCollection CreateAssetTypeList()
        {
            AssetTypeCollection types = new AssetTypeCollection();
            types.Load();
            return types;
        }
        #endregion Public Methods
    }

    /// <summary>The usage unit of an asset, reached as "TotalUsageUOM.Code".</summary>
    public class AssetDetail : Component
    {
        #region Fields
        /// <summary>
        /// Created once and never replaced, so TotalUsageUOM is never null.
        /// </summary>
        private readonly UnitOfMeasure m_TotalUsageUOM = new UnitOfMeasure();
        #endregion Fields

        #region Properties
        public UnitOfMeasure TotalUsageUOM
        {
            get { return m_TotalUsageUOM; }
        }
        #endregion Properties
    }

    public class UnitOfMeasure
    {
        #region Fields
        private string m_Code = string.Empty;
        #endregion Fields

        #region Properties
        public string Code
        {
            get { return m_Code; }
            set { m_Code = value; }
        }
        #endregion Properties
    }

    public class Asset : Component, IAsset
    {
        #region Fields
        /// <summary>
        /// Reads COMPTYPE straight into the owned AssetTypeDefinition's code. After a load,
        /// AssetType carries the code and reads its own row only when a descriptive property is
        /// used.
        /// </summary>
        private static readonly EntityMap s_Map = new EntityMap("Asset", "AssetKey", "ID", "AssetType.AssetType")
            .Map("AssetKey", "COMPKEY").Map("ID", "UNITID").Map("AssetType.AssetType", "COMPTYPE")
            .Map("ExpireDate", "EXPIREDATE").Map("UsageUOM", "USAGEUOM");

        private readonly AssetTypeDefinition m_AssetType = new AssetTypeDefinition();
        /// <summary>
        /// Set by OnLoaded, and lets Detail skip reading the asset again once a load has run.
        /// </summary>
        private bool m_Loaded;
        private int m_AssetKey;
        private string m_ID = string.Empty;
        private DateTime m_ExpireDate;
        private string m_UsageUOM = string.Empty;
        #endregion Fields

        #region Properties
        protected override EntityMap EntityMap
        {
            get { return s_Map; }
        }

        public int AssetKey
        {
            get { return m_AssetKey; }
            set { m_AssetKey = value; }
        }

        public string ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public IAssetType AssetType
        {
            get { return m_AssetType; }
        }

        public DateTime ExpireDate
        {
            get { return m_ExpireDate; }
            set { m_ExpireDate = value; }
        }

        public string UsageUOM
        {
            get { return m_UsageUOM; }
            set { m_UsageUOM = value; }
        }

        /// <summary>The asset's details; the asset is read first when only its key is set.</summary>
        public object Detail
        {
            // Reads the asset by key only when the key is above zero and no load has run yet.
            // Every call returns a new AssetDetail holding the current UsageUOM, which is empty
            // for an unsaved asset with key 0.
            get
            {
                if (!m_Loaded && AssetKey > 0)
                    LoadByKey();
                AssetDetail detail = new AssetDetail();
                detail.TotalUsageUOM.Code = UsageUOM;
                return detail;
            }
        }
        #endregion Properties

        #region Public Methods
        public string GetFormattedAssetID()
        {
            // Trims and upper-cases with invariant rules, so " ab-12 " becomes "AB-12".
            return ID.Trim().ToUpperInvariant();
        }
        #endregion Public Methods

        #region Protected Methods
        protected override void OnLoaded()
        {
            m_Loaded = true;
        }
        #endregion Protected Methods
    }

    public class AssetGroupItem : Component, IAssetGroupItem
    {
        #region Fields
        /// <summary>
        /// COMPKEY goes into the owned Asset's key, which OnLoaded then uses to read the asset.
        /// </summary>
        private static readonly EntityMap s_Map = new EntityMap("AssetGroupItem", "ItemKey")
            .Map("ItemKey", "ITEMKEY").Map("GroupKey", "GROUPKEY").Map("Asset.AssetKey", "COMPKEY");

        private readonly Asset m_Asset = new Asset();
        private int m_ItemKey;
        private int m_GroupKey;
        #endregion Fields

        #region Properties
        protected override EntityMap EntityMap
        {
            get { return s_Map; }
        }

        public int ItemKey
        {
            get { return m_ItemKey; }
            set { m_ItemKey = value; }
        }

        public int GroupKey
        {
            get { return m_GroupKey; }
            set { m_GroupKey = value; }
        }

        public IAsset Asset
        {
            get { return m_Asset; }
        }
        #endregion Properties

        #region Protected Methods
        /// <summary>
        /// Reads the member asset right after the item itself is loaded, so each item in a
        /// collection costs one extra asset read.
        /// </summary>
        protected override void OnLoaded()
        {
            m_Asset.LoadByKey();
        }
        #endregion Protected Methods
    }

    public class AssetGroupItemCollection : ComponentCollection<AssetGroupItem>
    {
    }

    public class AssetGroup : Component, IAssetGroup
    {
        #region Fields
        private static readonly EntityMap s_Map = new EntityMap("AssetGroup", "GroupKey", "AssetGroupID")
            .Map("GroupKey", "GROUPKEY").Map("AssetGroupID", "GROUPID").Map("Description", "DESCRIPTION");

        private int m_GroupKey;
        private string m_AssetGroupID = string.Empty;
        private string m_Description = string.Empty;
        #endregion Fields

        #region Properties
        protected override EntityMap EntityMap
        {
            get { return s_Map; }
        }

        public int GroupKey
        {
            get { return m_GroupKey; }
            set { m_GroupKey = value; }
        }

        public string AssetGroupID
        {
            get { return m_AssetGroupID; }
            set { m_AssetGroupID = value; }
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>
        /// Runs a new query on every get, filtered on GroupKey equal to this group's key, and
        /// copies the items into a new list. With GroupKey 0 the filter asks for key 0. Callers
        /// that iterate twice should keep the list rather than read the property again.
        /// </summary>
        public IEnumerable<IAssetGroupItem> GroupAssets
        {
            get
            {
                AssetGroupItemCollection items = new AssetGroupItemCollection();
                DBOperativeCollection filter = new DBOperativeCollection();
                filter.Add(new IDOperativeByCommonID("AssetManagement", "AssetGroupItem.GroupKey", ComparisonOperator.EQ, GroupKey));
                items.Load(filter);
                List<IAssetGroupItem> groupAssets = new List<IAssetGroupItem>();
                foreach (AssetGroupItem item in items)
                    groupAssets.Add(item);
                return groupAssets;
            }
        }
        #endregion Properties

        #region Public Methods
        /// <summary>Loads by the group ID when one is set, else by key.</summary>
        public Result Load()
        {
            // An ID takes precedence over the key. When no group has that ID, GroupKey is reset to
            // 0, so a stale key does not stay with the unfound ID.
            if (!string.IsNullOrEmpty(AssetGroupID))
            {
                Result result = LoadByID();
                if (result.IsNoDataFound)
                    GroupKey = 0;
                return result;
            }
            // With neither an ID nor a positive key, nothing is read and NoDataFound is returned.
            return GroupKey > 0 ? LoadByKey() : Result.NoDataFound;
        }
        #endregion Public Methods
    }

    /// <summary>The inspection-type table of Service inspections.</summary>
    public class AssetInspectionType : Component
    {
        #region Fields
        /// <summary>
        /// COMPTYPE fills the owned asset type's code, and the inspection-type popup filters these
        /// rows on that asset type.
        /// </summary>
        private static readonly EntityMap s_Map = new EntityMap("AssetInspectionType", "InspectionTypeKey", "InspectionType", "AssetType.AssetType")
            .Map("InspectionTypeKey", "INSPTYPEKEY").Map("InspectionType", "INSPTYPE").Map("AssetType.AssetType", "COMPTYPE");

        private readonly AssetTypeDefinition m_AssetType = new AssetTypeDefinition();
        private int m_InspectionTypeKey;
        private string m_InspectionType = string.Empty;
        #endregion Fields

        #region Properties
        protected override EntityMap EntityMap
        {
            get { return s_Map; }
        }

        public int InspectionTypeKey
        {
            get { return m_InspectionTypeKey; }
            set { m_InspectionTypeKey = value; }
        }

        public string InspectionType
        {
            get { return m_InspectionType; }
            set { m_InspectionType = value; }
        }

        public IAssetType AssetType
        {
            get { return m_AssetType; }
        }
        #endregion Properties
    }

    public class AssetInspectionTypeCollection : ComponentCollection<AssetInspectionType>
    {
    }

    public class Employee
    {
        #region Fields
        private string m_EmployeeID = string.Empty;
        #endregion Fields

        #region Properties
        public string EmployeeID
        {
            get { return m_EmployeeID; }
            set { m_EmployeeID = value; }
        }
        #endregion Properties
    }

    public class Responsibility
    {
        #region Fields
        private string m_Code = string.Empty;
        #endregion Fields

        #region Properties
        public string Code
        {
            get { return m_Code; }
            set { m_Code = value; }
        }
        #endregion Properties
    }
}
