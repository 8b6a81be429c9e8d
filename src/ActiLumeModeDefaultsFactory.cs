/*
 * Selects mode defaults for a device by type name and firmware version, parsing the version into
 * major and minor numbers and then sending DaliZentevik devices to a version-keyed selector and
 * every other type to a direct fallback.
 */
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults;

internal class ActiLumeModeDefaultsFactory : DeviceDefaultsFactoryBase
{
	internal static IActiLumeModeDeviceSpecificDefaults GetModeDefaults(string typeName, string firmwareVersion)
	{
		int firmwareVersionMajor;
		int firmwareVersionMinor;
		VersionParser.ParseVersion(firmwareVersion, out firmwareVersionMajor, out firmwareVersionMinor);

		if (IsDaliZentevikDevice(typeName))
		{
			return GetActiLumeModeDaliZentevikDefaults(firmwareVersionMajor, firmwareVersionMinor);
		}

		// The fallback keeps the result non-null for unknown type names.
		return new ActiLumeModeDaliZentevikDefaults_1_0();
	}

	private static IActiLumeModeDeviceSpecificDefaults GetActiLumeModeDaliZentevikDefaults(int firmwareVersionMajor, int firmwareVersionMinor)
	{
		if (firmwareVersionMajor == 2)
		{
			return new ActiLumeModeDaliZentevikDefaults_1_0();
		}
		return new ActiLumeModeDaliZentevikDefaults_1_0();
	}
}
