/*
 * Supplies scene defaults from a device type name and firmware version string, parsing the version
 * into major and minor numbers and routing DaliZentevik devices through a version-keyed selector.
 */
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults;
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeDefaults;

internal class ActiLumeSceneDefaultsFactory : DeviceDefaultsFactoryBase
{
	internal static IActiLumeSceneDeviceSpecificDefaults GetSceneDefaults(string typeName, string firmwareVersion)
	{
		int firmwareVersionMajor;
		int firmwareVersionMinor;
		VersionParser.ParseVersion(firmwareVersion, out firmwareVersionMajor, out firmwareVersionMinor);

		if (IsDaliZentevikDevice(typeName))
		{
			return GetActiLumeSceneDaliZentevikDefaults(firmwareVersionMajor, firmwareVersionMinor);
		}

		return new ActiLumeSceneDaliZentevikDefaults_1_0();
	}

	/// <summary>
	/// Both branches build the 1.0 scene defaults, which start every group at the minimum dim level
	/// with both daylight flags off.
	/// </summary>
	private static IActiLumeSceneDeviceSpecificDefaults GetActiLumeSceneDaliZentevikDefaults(int firmwareVersionMajor, int firmwareVersionMinor)
	{
		if (firmwareVersionMajor == 2)
		{
			return new ActiLumeSceneDaliZentevikDefaults_1_0();
		}
		return new ActiLumeSceneDaliZentevikDefaults_1_0();
	}
}
