using System;
using Welririx.Core;
using Welririx.Core.Serialization;

namespace Welririx.AssetManagement
{
	/// <summary>
	/// Represents the user preferences when generating group inspections on the ViewGroupInspecitonSchedule page.
	/// </summary>
	[Serializable]
	public class GroupInspectionScheduleConfig
	{
		public string AssetGroupID = string.Empty;
		/// <summary>
		/// Zero means no asset type was chosen.
		/// </summary>
		public int AssetType = 0;
		public string InspectionSource = string.Empty;
		public string InspectionType = string.Empty;
		public string AssignTo = string.Empty;
		public string Responsibility = string.Empty;
		/// <summary>
		/// Number of days ahead to generate inspections for; zero by default.
		/// </summary>
		public int DaysInAdvance = 0;
	}
}
