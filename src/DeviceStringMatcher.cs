/// <summary>
/// Defines the <see cref="DeviceStringMatcher" />.
/// </summary>
internal class DeviceStringMatcher
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceStringMatcher"/> class.
    /// </summary>
    protected DeviceStringMatcher()
    {
    }
    #endregion

    #region Methods

    /// <summary>
    /// Whether the device string names the DaliZentevik variant.
    /// </summary>
    /// <param name="value">The value<see cref="string"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    protected static bool MatchesDaliZentevik(string value)
    {
        // The first two keys return the loaded flag instead of true, so their match can be
        // switched per resource set. String == compares ordinally and case-sensitively, and a null
        // value never equals a decoded string.
        if (value == StringDecoder.Decode(27894) || value == StringDecoder.Decode(27874))
        {
            return ResourceLoader.GetInt(2) != 0;
        }

        // Any other value matches only the fixed third string exactly.
        return value == StringDecoder.Decode(27806);
    }

    /// <summary>
    /// Whether the device string names the DaliOem variant.
    /// </summary>
    /// <param name="value">The value<see cref="string"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    protected static bool MatchesDaliOem(string value)
    {
        // This uses the same gated-then-exact pattern as MatchesDaliZentevik, with one gated key.
        if (value == StringDecoder.Decode(27786))
        {
            return ResourceLoader.GetInt(2) != 0;
        }

        return value == StringDecoder.Decode(27814);
    }

    /// <summary>
    /// Whether the device string names the OneToTenVZentevik variant.
    /// </summary>
    /// <param name="value">The value<see cref="string"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    protected static bool MatchesOneToTenVZentevik(string value)
    {
        if (value == StringDecoder.Decode(27730) || value == StringDecoder.Decode(27726))
        {
            return ResourceLoader.GetInt(2) != 0;
        }

        return value == StringDecoder.Decode(27770);
    }
    #endregion
}
