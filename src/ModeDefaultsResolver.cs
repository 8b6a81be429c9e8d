using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults;
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWirelessDefaults;

internal class ModeDefaultsResolver : DeviceStringMatcher
{
    /// <summary>
    /// Gets the default values for the <see cref="ActiLumeWirelessMode"/>.
    /// </summary>
    /// <param name="llc">The hardware identifier which determines which defaults to use.</param>
    /// <param name="firmwareVersion">The firmware version which determines which defaults to use.</param>
    /// <returns>The appropriate default implementation given the hardware and firmware versions.</returns>
    internal static IActiLumeWirelessModeDeviceSpecificDefaults ResolveModeDefaults(string llc, string firmwareVersion)
    {
        // The version is parsed here once, and every variant branch below then uses the parsed
        // parts.
        VersionParser.ParseVersion(firmwareVersion, out var firmwareVersionMajor, out var firmwareVersionMinor, out var firmwareVersionMicro);

        // The keys are checked in the same order as the general resolver, so a device gets general
        // and mode defaults from the same variant.
        if (MatchesDaliZentevik(llc))
        {
            return GetActiLumeWirelessModeDaliZentevikDefaults(firmwareVersionMajor, firmwareVersionMinor, firmwareVersionMicro);
        }

        if (MatchesDaliOem(llc))
        {
            return GetActiLumeWirelessModeDaliOemDefaults(firmwareVersionMajor, firmwareVersionMinor, firmwareVersionMicro);
        }

        if (MatchesOneToTenVZentevik(llc))
        {
            return GetActiLumeWirelessModeOneToTenVZentevikDefaults(firmwareVersionMajor, firmwareVersionMinor, firmwareVersionMicro);
        }

        // A device string matching none of the keys falls back to the DaliZentevik variant's 4_1_2
        // mode table.
        return new ActiLumeWirelessModeDaliZentevikDefaults_4_1_2();
    }

    private static IActiLumeWirelessModeDeviceSpecificDefaults GetActiLumeWirelessModeDaliZentevikDefaults(int firmwareVersionMajor, int firmwareVersionMinor, int firmwareVersionMicro)
    {
        // The exact 8.2.3 check has to come before the 8.2 check, or 8.2.3 would get the 4_1_2
        // table.
        if (firmwareVersionMajor == 8 && firmwareVersionMinor == 2 && firmwareVersionMicro == 3)
        {
            return new ActiLumeWirelessModeDaliZentevikDefaults_4_1_13(); // FW v8.2.3
        }

        if (firmwareVersionMajor == 8 && firmwareVersionMinor == 2)
        {
            return new ActiLumeWirelessModeDaliZentevikDefaults_4_1_2(); // FW v8.2.X
        }

        return new ActiLumeWirelessModeDaliZentevikDefaults_4_1_2();
    }

    private static IActiLumeWirelessModeDeviceSpecificDefaults GetActiLumeWirelessModeDaliOemDefaults(int firmwareVersionMajor, int firmwareVersionMinor, int firmwareVersionMicro)
    {
        // Both branches return the same table, so every firmware version gets the 4_1_2 table for
        // this variant.
        if (firmwareVersionMajor == 8 && firmwareVersionMinor == 2)
        {
            return new ActiLumeWirelessModeDaliOemDefaults_4_1_2(); // FW v8.2.X
        }

        return new ActiLumeWirelessModeDaliOemDefaults_4_1_2();
    }

    private static IActiLumeWirelessModeDeviceSpecificDefaults GetActiLumeWirelessModeOneToTenVZentevikDefaults(int firmwareVersionMajor, int firmwareVersionMinor, int firmwareVersionMicro)
    {
        // Both branches return the same table, so every firmware version gets the 4_1_2 table for
        // this variant.
        if (firmwareVersionMajor == 8 && firmwareVersionMinor == 2)
        {
            return new ActiLumeWirelessModeOneToTenVZentevikDefaults_4_1_2(); // FW v8.2.X
        }

        return new ActiLumeWirelessModeOneToTenVZentevikDefaults_4_1_2();
    }
}
