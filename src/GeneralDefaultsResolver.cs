using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults;
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWirelessDefaults;

internal class GeneralDefaultsResolver : DeviceStringMatcher
{
    /// <summary>
    /// Gets the default values for the <see cref="ActiLumeWirelessGeneral"/>.
    /// </summary>
    /// <param name="llc">The hardware identifier which determines which defaults to use.</param>
    /// <param name="firmwareVersion">The firmware version which determines which defaults to use.</param>
    /// <returns>The appropriate default implementation given the hardware and firmware versions.</returns>
    internal static IActiLumeWirelessGeneralDeviceSpecificDefaults ResolveGeneralDefaults(string llc, string firmwareVersion)
    {
        // The version is split into numeric parts once here, so each per-variant selector compares
        // plain integers.
        VersionParser.ParseVersion(firmwareVersion, out var firmwareVersionMajor, out var firmwareVersionMinor, out var firmwareVersionMicro);

        // The key checks run in this order and the first match wins, so a device string matching
        // more than one key gets the DaliZentevik variant's defaults.
        if (MatchesDaliZentevik(llc))
        {
            return GetActiLumeWirelessGeneralDaliZentevikDefaults(firmwareVersionMajor, firmwareVersionMinor, firmwareVersionMicro);
        }

        if (MatchesDaliOem(llc))
        {
            return GetActiLumeWirelessGeneralDaliOemDefaults(firmwareVersionMajor, firmwareVersionMinor, firmwareVersionMicro);
        }

        if (MatchesOneToTenVZentevik(llc))
        {
            return GetActiLumeWirelessGeneralOneToTenVZentevikDefaults(firmwareVersionMajor, firmwareVersionMinor, firmwareVersionMicro);
        }

        // Any device string that matches none of the keys falls back to the DaliZentevik
        // variant's defaults for the 4_1_2 set.
        return new ActiLumeWirelessGeneralDaliZentevikDefaults_4_1_2();
    }

    private static IActiLumeWirelessGeneralDeviceSpecificDefaults GetActiLumeWirelessGeneralDaliZentevikDefaults(int firmwareVersionMajor, int firmwareVersionMinor, int firmwareVersionMicro)
    {
        // This exact-version check must stay ahead of the broader 8.2 check below; otherwise 8.2.3
        // would be caught by that check and get the 4_1_2 set.
        if (firmwareVersionMajor == 8 && firmwareVersionMinor == 2 && firmwareVersionMicro == 3)
        {
            return new ActiLumeWirelessGeneralDaliZentevikDefaults_4_1_13(); // FW v8.2.3
        }
        
        if (firmwareVersionMajor == 8 && firmwareVersionMinor == 2)
        {
            return new ActiLumeWirelessGeneralDaliZentevikDefaults_4_1_2(); // FW v8.2.X
        }

        // Firmware outside 8.2 gets the same set as 8.2.X, so unknown versions never fail here.
        return new ActiLumeWirelessGeneralDaliZentevikDefaults_4_1_2();
    }

    private static IActiLumeWirelessGeneralDeviceSpecificDefaults GetActiLumeWirelessGeneralDaliOemDefaults(int firmwareVersionMajor, int firmwareVersionMinor, int firmwareVersionMicro)
    {
        // Both branches return the same set, so every firmware version gets the 4_1_2 defaults for
        // this variant.
        if (firmwareVersionMajor == 8 && firmwareVersionMinor == 2)
        {
            return new ActiLumeWirelessGeneralDaliOemDefaults_4_1_2(); // FW v8.2.X
        }

        return new ActiLumeWirelessGeneralDaliOemDefaults_4_1_2();
    }

    private static IActiLumeWirelessGeneralDeviceSpecificDefaults GetActiLumeWirelessGeneralOneToTenVZentevikDefaults(int firmwareVersionMajor, int firmwareVersionMinor, int firmwareVersionMicro)
    {
        // Both branches return the same set, so every firmware version gets the 4_1_2 defaults for
        // this variant.
        if (firmwareVersionMajor == 8 && firmwareVersionMinor == 2)
        {
            return new ActiLumeWirelessGeneralOneToTenVZentevikDefaults_4_1_2(); // FW v8.2.X
        }

        return new ActiLumeWirelessGeneralOneToTenVZentevikDefaults_4_1_2();
    }
}
