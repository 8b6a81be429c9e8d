/*
 * Chooses wired mode defaults from a device type name and firmware version string, parsing the
 * version into major and minor numbers before branching.
 */
namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWiredDefaults
{
	public class ActiLumeWiredModeDefaultsFactory : ActiLumeWiredDefaultsFactory
	{
		/// <summary>
		/// Any type name other than the DaliZentevik ID still gets the 2.0 defaults rather than
		/// null.
		/// </summary>
		public static IActiLumeWiredModeDeviceSpecificDefaults GetDefaults(string typeName, string firmwareVersion)
		{
			int firmwareVersionMajor;
			int firmwareVersionMinor;
			VersionParser.ParseVersion(firmwareVersion, out firmwareVersionMajor, out firmwareVersionMinor);

			if (IsDaliZentevikDevice(typeName))
			{
				return GetActiLumeWiredModeDaliZentevikDefaults(firmwareVersionMajor, firmwareVersionMinor);
			}

			return new ActiLumeWiredModeDaliZentevikDefaults_2_0();
		}
		private static IActiLumeWiredModeDeviceSpecificDefaults GetActiLumeWiredModeDaliZentevikDefaults(int firmwareVersionMajor, int firmwareVersionMinor)
		{
			// Only firmware 4.0 through 4.4 gets the 2.0 defaults; for example 4.5, 3.9 and 5.0
			// all reach the 2.3 defaults.
			if (firmwareVersionMajor == 4 && firmwareVersionMinor < 5)
			{
				return new ActiLumeWiredModeDaliZentevikDefaults_2_0();
			}
			return new ActiLumeWiredModeDaliZentevikDefaults_2_3();
		}
	}
}
