using System.Linq;

namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWiredDefaults
{
	/// <summary>
	/// Scene defaults with no device table: every group starts at the lowest dim behavior and dim
	/// level of the wired scene view model's ranges, so applying them leaves the groups as
	/// constructed.
	/// </summary>
	public class ActiLumeWiredSceneDaliZentevikDefaults_2_0 : IActiLumeWiredSceneDeviceSpecificDefaults
	{
		public ActiLumeWiredSceneDaliZentevikDefaults_2_0()
		{
		}

		public int GetDimLevel(int scene, int group) => ActiLumeWiredSceneViewModelDefaults.MinDimLevel;

		public int GetDimBehavior(int scene, int group) => ActiLumeWiredSceneViewModelDefaults.DimBehaviors.Keys.Min();
	}
}
