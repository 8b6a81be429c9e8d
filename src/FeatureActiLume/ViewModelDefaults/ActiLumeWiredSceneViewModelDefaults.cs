/*
 * Gives the wired scene dim range and the dim behavior table, reloading each value and label on
 * every read.
 */
using System.Collections.Generic;

namespace FeatureActiLume.ViewModelDefaults
{
    public static class ActiLumeWiredSceneViewModelDefaults
    {
        /// <summary>
        /// Also serves as the third key of DimBehaviors, so changing this index changes which key
        /// maps to label 27394.
        /// </summary>
        public static int ManualDimLevelValue => ResourceLoader.GetInt(4);

        public static int MinDimLevel => ResourceLoader.GetInt(0);

        public static int MaxDimLevel => ResourceLoader.GetInt(21);

        public static Dictionary<int, string> DimBehaviors
        {
            get
            {
                var dimBehaviorDictionary = new Dictionary<int, string>
                {
                    { ResourceLoader.GetInt(0), StringDecoder.GetString(27443)},
                    { ResourceLoader.GetInt(2), StringDecoder.GetString(27165)},
                    { ManualDimLevelValue, StringDecoder.GetString(27394)}
                };

                return dimBehaviorDictionary;
            }

        }
    }
}
