using System;

namespace Welririx.AssetManagement
{
	/// <summary>
	/// This is the concrete class that the TaskApplet develloper defines.  They should define all
	///downstream supporting objects to allow users specific config information.
	///
	/// Note:  This object must be [Serializable].
	/// </summary>
	[Serializable]
	public class InspectionScheduleConfig
	{
        public int AssetType = 0;
        public int Asset = 0;
        public int DaysInAdvance = 0;
        public string InspectionSource = string.Empty;
        public string InspectionType = string.Empty;
        public string AssignTo = string.Empty;
        public string Responsibility = string.Empty;
	}
}
