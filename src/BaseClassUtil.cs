using System;

namespace Welririx.AssetManagement
{
    /// <summary>Monikers of the classes that serve an asset type and an inspection source.</summary>
    public static class BaseClassUtil
    {
        #region Private Methods
        /// <summary>True for the Service source, given as code "S" or name "Service".</summary>
        private static bool IsService(string source)
        {
            return source != null && (source.Trim().Equals("S", StringComparison.OrdinalIgnoreCase)
                || source.Trim().Equals("Service", StringComparison.OrdinalIgnoreCase));
        }
        #endregion Private Methods

        #region Public Methods
        /// <summary>The inspection-type table of an asset type and source; null when there is none.</summary>
        public static string GetAssetInspectionTypeTableMoniker(int assetType, string source)
        {
            AssetTypeDefinition type = new AssetTypeDefinition();
            type.AssetType = assetType;
            if (!IsService(source) || type.LoadByKey().IsNoDataFound)
                return null;
            return typeof(AssetInspectionType).FullName;
        }

        /// <summary>The applet that shows an inspection of an asset type and source; null when there is none.</summary>
        public static string GetAssetInspectionAppletMoniker(int assetType, string source)
        {
            return IsService(source) ? "Welririx.AssetManagement.AssetInspectionApplet" : null;
        }
        #endregion Public Methods
    }
}
