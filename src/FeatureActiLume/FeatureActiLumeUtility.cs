using System;
using FeatureGenerics;

namespace FeatureActiLume
{
    /// <summary>
    /// Checks the scripts share before they queue a write.
    /// </summary>
    internal static class FeatureActiLumeUtility
    {
        /// <summary>
        /// Throws an ArgumentException naming the value when it lies outside [min, max].
        /// </summary>
        internal static void ValidateValueIsWithinRange(string name, int value, int min, int max)
        {
            if (value < min || value > max)
            {
                throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, name, min + " to " + max));
            }
        }
    }
}
