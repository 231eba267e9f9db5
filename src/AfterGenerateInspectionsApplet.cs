using System.Data;
using Welririx.Core;
using AssetMgmt = Welririx.AssetManagement;
using UIControls = Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement
{
	/// <summary>
	/// Summary description for AfterGenerateInspectionsApplet.
	/// </summary>
	public class AfterGenerateInspectionsApplet : Welririx.UI.Web.ChildVisualApplet
	{
		protected override string PageUrl
		{
			get { return PagePath + "/AfterGenerateInspections.aspx"; }
		}

		#region UI Methods

		/// <summary>
		/// Displays all generated Inspections
		/// </summary>
		/// <param name="gridInfo"></param>
		/// <returns>Welririx.Core.Result</returns>
		public Result InitView(System.Data.DataTable gridInfo)
		{
			// The table is stored before the window opens so InitialLoad can find it.
			this.SaveStateValue("gridInfo", gridInfo);
			return OpenWindow(this.PageUrl, 600, 436);
		}

		/// <summary>
		/// Loads the configured values for the applet.
		/// </summary>
		/// <returns>Result success</returns>
		protected override Result InitialLoad()
		{
			// Assumes the host page is AfterGenerateInspections; another host makes the cast null.
			UIControls.Grid inspGrid = (this.Page as AfterGenerateInspections).inspGrid;
			DataTable gridInfo = (DataTable)GetStateValue("gridInfo");

			if (gridInfo != null)
			{
				inspGrid.AddData(gridInfo);

				// The label text is only set on the applet's own page.
				if (this.Page.ViewPage == "AfterGenerateInspections.aspx")
				{
					UIControls.Label lbInspGenMsg = (UIControls.Label)FindControl("lbInspGenMsg");
					if (lbInspGenMsg != null)
					{
						if (gridInfo.Rows.Count > 0)
							lbInspGenMsg.Text = "The following inspections were generated:";
						else
							lbInspGenMsg.Text = "No inspections were generated.";
					}
				}
			}
			return base.InitialLoad();
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// Removes the table stored by InitView so a later opening does not show stale rows.
			this.ClearStateValue("gridInfo");
		}

		/// <summary>
		/// Opens the selected inspection in view only mode.
		/// </summary>
		/// <returns>Result</returns>
		public Result ViewInspection()
		{
			Result result = new Result();

			// Get the currently selected row
			UIControls.GridState gridState = (UIControls.GridState)GetControlValueContaining("gdGenInsp");
			// Takes the first selected row only; with no selection this index is out of range.
			UIControls.GridState.GridRow selectedRow = gridState.SelectedRows[0];
			// The asset type key and the inspection source together choose which inspection applet
			// opens the record.
			int assetTypeKey = (int)selectedRow.Cells["gcAssetType"].Value;
			string inspSource = selectedRow.Cells["gcInspSource"].Value.ToString();
			string moniker = BaseClassUtil.GetAssetInspectionAppletMoniker(assetTypeKey, inspSource);
			int inspNo = (int)selectedRow.Cells["gcInspNo"].Value;
			// The inspection number is passed as the record key for the child applet.
			result += CallChildApplet(moniker, null, inspNo) ;
			return result;
		}

		#endregion

		#region Applet Events
			/// <summary>
			/// This applet event closes the window.
			/// </summary>
		/// <returns>Result success</returns>
		public Result OnClickOK()
		{
			return CloseModalView(true);
		}
		#endregion
	}
}
