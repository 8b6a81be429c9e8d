/*
 * Picks the wired defaults object for a device from its type name and firmware string. The version
 * string is parsed into major and minor numbers first, and only devices matching
 * IsDaliZentevikDevice go on to the firmware check. Every path returns a new
 * ActiLumeWiredGeneralDaliZentevikDefaults_2_0.
 */
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults;
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWiredDefaults;

internal class WiredDefaultsResolver : ActiLumeWiredDefaultsFactory
{
    internal static IActiLumeWiredGeneralDeviceSpecificDefaults ResolveForDevice(string typeName, string firmwareVersion)
    {
        VersionParser.ParseVersion(firmwareVersion, out int firmwareVersionMajor, out int firmwareVersionMinor);
        if (IsDaliZentevikDevice(typeName))
        {
            return ResolveForFirmware(firmwareVersionMajor, firmwareVersionMinor);
        }
        return new ActiLumeWiredGeneralDaliZentevikDefaults_2_0();
    }

    private static IActiLumeWiredGeneralDeviceSpecificDefaults ResolveForFirmware(int firmwareVersionMajor, int firmwareVersionMinor)
    {
        if (firmwareVersionMajor == ResourceLoader.GetInt(4))
        {
            return new ActiLumeWiredGeneralDaliZentevikDefaults_2_0();
        }
        return new ActiLumeWiredGeneralDaliZentevikDefaults_2_0();
    }

    public WiredDefaultsResolver()
    {
    }
}
