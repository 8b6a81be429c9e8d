namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeDefaults
{
	/// <summary>
	/// Empty marker type; the scene interface requires nothing from it.
	/// </summary>
	public class ActiLumeSceneDaliZentevikDefaults_1_0 : IActiLumeSceneDeviceSpecificDefaults
	{
	}
}
