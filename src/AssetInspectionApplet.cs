using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;

namespace Welririx.AssetManagement
{
    /// <summary>Shows one generated inspection.</summary>
    public class AssetInspectionApplet : ChildVisualApplet
    {
        private const string m_Inspection = "Inspection";

        protected override string PageUrl
        {
            get { return PagePath + "/AssetInspection.aspx"; }
        }

        public Result InitView(int inspectionKey)
        {
            AssetInspection inspection = (AssetInspection)CompList.GetByID(m_Inspection);
            inspection.InspectionKey = inspectionKey;
            Result result = inspection.LoadByKey();
            if (result.IsNoDataFound)
                OpenMessageBox("The inspection was not found.");
            return result + SetViewPage(PageUrl);
        }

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
            IComponent type = NewComponent(BaseClassUtil.GetAssetInspectionTypeTableMoniker(inspection.AssetType.AssetType, inspection.InspectionSource));
            Result result = Result.Success;
            if (type != null)
            {
                type.SetProperty("InspectionTypeKey", inspection.InspectionType);
                result = type.LoadByKey();
                if (!result.IsNoDataFound)
                    SetControlValue("lbInspType", type.GetProperty("InspectionType"));
            }
            return result + base.InitialLoad();
        }

        public Result FinishRule()
        {
            return CloseView(true);
        }
    }
}
