/*
 * Returns wired scene defaults for a device type and firmware version; the version is parsed into
 * major and minor numbers first, then DaliZentevik devices go through a version-keyed selector
 * while other types get the 2.0 scene defaults.
 */
namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWiredDefaults
{
	public class ActiLumeWiredSceneDefaultsFactory : ActiLumeWiredDefaultsFactory
	{
		public static IActiLumeWiredSceneDeviceSpecificDefaults GetDefaults(string typeName, string firmwareVersion)
		{
			int firmwareVersionMajor;
			int firmwareVersionMinor;
			VersionParser.ParseVersion(firmwareVersion, out firmwareVersionMajor, out firmwareVersionMinor);

			if (IsDaliZentevikDevice(typeName))
			{
				return GetActiLumeWiredSceneDaliZentevikDefaults(firmwareVersionMajor, firmwareVersionMinor);
			}

			// Keeps the result non-null for unrecognised type names.
			return new ActiLumeWiredSceneDaliZentevikDefaults_2_0();
		}
		private static IActiLumeWiredSceneDeviceSpecificDefaults GetActiLumeWiredSceneDaliZentevikDefaults(int firmwareVersionMajor, int firmwareVersionMinor)
		{
			if (firmwareVersionMajor == 4)
			{
				return new ActiLumeWiredSceneDaliZentevikDefaults_2_0();
			}
			return new ActiLumeWiredSceneDaliZentevikDefaults_2_0();
		}
	}
}
