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
        /// The allowed values of a refused group, offset or percentage value, for the scripts'
        /// range messages.
        /// </summary>
        internal static string GroupValueCaption => "a group number";

        internal static string OffsetValueCaption => "an offset step";

        internal static string PercentageValueCaption => "a percentage";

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
