/// <summary>
/// Turns a version string into integers by splitting it on a loaded separator character and parsing
/// the parts. A string that does not fit leaves the outputs at their loaded defaults instead of
/// throwing.
/// </summary>
internal static class VersionParser
{
    internal static void ParseVersion(string versionString, out int major, out int minor)
    {
        major = ResourceLoader.GetInt(0);
        minor = ResourceLoader.GetInt(0);

        // Only a part count equal to the index 4 value is accepted. That string is expanded
        // through format string 27854 and passed to the three-part overload, whose micro result is
        // discarded; any other count keeps the defaults.
        if (versionString.Split((char)ResourceLoader.GetInt(26)).Length == ResourceLoader.GetInt(4))
        {
            var defaultVersionString = string.Format(StringDecoder.GetString(27854), versionString);

            ParseVersion(defaultVersionString, out major, out minor, out var _);
        }
    }

    internal static void ParseVersion(string versionString, out int major, out int minor, out int micro)
    {
        major = ResourceLoader.GetInt(0);
        minor = ResourceLoader.GetInt(0);
        micro = ResourceLoader.GetInt(0);

        // A null versionString throws NullReferenceException here.
        var versionNumbers = versionString.Split((char)ResourceLoader.GetInt(26));

        // With a wrong part count the method returns early, leaving all three outputs at their
        // defaults.
        if (versionNumbers.Length != ResourceLoader.GetInt(8))
        {
            return;
        }

        var myInts = new int[ResourceLoader.GetInt(8)];

        for (var i = ResourceLoader.GetInt(0); i < ResourceLoader.GetInt(8); i += ResourceLoader.GetInt(2))
        {
            if (int.TryParse(versionNumbers[i], out var tempInt))
            {
                myInts[i] = tempInt;
            }
            else
            {
                // On the first part TryParse rejects, the method returns before any output is
                // assigned, so parts already parsed are dropped.
                return;
            }
        }

        major = myInts[ResourceLoader.GetInt(0)];
        minor = myInts[ResourceLoader.GetInt(2)];
        micro = myInts[ResourceLoader.GetInt(4)];
    }

}
