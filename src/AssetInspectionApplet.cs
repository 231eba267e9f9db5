/*
 * Shows one generated inspection and the name of its inspection type. SetDefaultValues registers
 * an AssetInspection under the ID in m_Inspection, and InitView loads it by key and opens the
 * page. InitialLoad looks up the inspection-type table for the inspection's asset type and source
 * and shows the type name. FinishRule closes the view.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;

namespace Welririx.AssetManagement
{
    /// <summary>Shows one generated inspection.</summary>
    public class AssetInspectionApplet : ChildVisualApplet
    {
        #region Fields
        private const string m_Inspection = "Inspection";
        #endregion Fields

        #region Properties
        protected override string PageUrl
        {
            get { return PagePath + "/AssetInspection.aspx"; }
        }
        #endregion Properties

        #region Public Methods
        public Result InitView(int inspectionKey)
        {
            AssetInspection inspection = (AssetInspection)CompList.GetByID(m_Inspection);
            inspection.InspectionKey = inspectionKey;
            Result result = inspection.LoadByKey();
            if (result.IsNoDataFound)
                OpenMessageBox("The inspection was not found.");
            return result + SetViewPage(PageUrl);
        }
        #endregion Public Methods

        #region Protected Methods
        protected override Result SetDefaultValues()
        {
            Result result = base.SetDefaultValues();
            CompList.Add(NewComponent("Welririx.AssetManagement.AssetInspection"), m_Inspection);
            return result;
        }

        protected override Result InitialLoad()
        {
            Page.HeaderTitle = "Inspection";
            AssetInspection inspection = (AssetInspection)CompList.GetByID(m_Inspection);
            // BaseClassUtil returns a moniker only for the Service source ("S" or "Service") when
            // the asset type has a row, and null otherwise. The null check below leaves the label
            // unset when no component comes back.
            IComponent type = NewComponent(BaseClassUtil.GetAssetInspectionTypeTableMoniker(inspection.AssetType.AssetType, inspection.InspectionSource));
            Result result = Result.Success;
            if (type != null)
            {
                type.SetProperty("InspectionTypeKey", inspection.InspectionType);
                result = type.LoadByKey();
                // The label is set only when the type row was found. A NoDataFound result is still
                // returned together with the base result.
                if (!result.IsNoDataFound)
                    SetControlValue("lbInspType", type.GetProperty("InspectionType"));
            }
            return result + base.InitialLoad();
        }
        #endregion Protected Methods

        #region Finish Rule
        public Result FinishRule()
        {
            return CloseView(true);
        }
        #endregion Finish Rule
    }
}
