namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeDefaults
{
	/// <summary>
	/// Scene defaults with no device table: every group starts at the lowest dim level of the scene
	/// view model's range with both daylight flags off, so applying them leaves the groups as
	/// constructed.
	/// </summary>
	public class ActiLumeSceneDaliZentevikDefaults_1_0 : IActiLumeSceneDeviceSpecificDefaults
	{
		public bool GetEnableDaylight(int scene, int group) { return false; }
		public int GetDimLevel(int scene, int group) { return ActiLumeSceneViewModelDefaults.MinDimLevel; }
		public bool GetOverrideDaylight(int scene, int group) { return false; }
	}
}
