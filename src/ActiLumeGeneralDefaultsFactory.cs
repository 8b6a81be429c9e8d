/*
 * Picks general defaults for a device from its type name and firmware version string: the version
 * is split into major and minor numbers, then DaliZentevik devices go through a version-keyed
 * selector and other types fall back directly.
 */
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults;
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeDefaults;

internal class ActiLumeGeneralDefaultsFactory : DeviceDefaultsFactoryBase
{
	internal static IActiLumeGeneralDeviceSpecificDefaults GetGeneralDefaults(string typeName, string firmwareVersion)
	{
		int firmwareVersionMajor;
		int firmwareVersionMinor;
		VersionParser.ParseVersion(firmwareVersion, out firmwareVersionMajor, out firmwareVersionMinor);

		if (IsDaliZentevikDevice(typeName))
		{
			return GetActiLumeGeneralDaliZentevikDefaults(firmwareVersionMajor, firmwareVersionMinor);
		}

		// Unrecognised type names still receive a defaults object, never null.
		return new ActiLumeGeneralDaliZentevikDefaults_1_0();
	}

	private static IActiLumeGeneralDeviceSpecificDefaults GetActiLumeGeneralDaliZentevikDefaults(int firmwareVersionMajor, int firmwareVersionMinor)
	{
		if (firmwareVersionMajor == 2)
		{
			return new ActiLumeGeneralDaliZentevikDefaults_1_0();
		}
		return new ActiLumeGeneralDaliZentevikDefaults_1_0();
	}
}
