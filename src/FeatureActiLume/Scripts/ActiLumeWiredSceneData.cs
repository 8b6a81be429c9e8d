namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// A simple wrapper class for the scene parameters of one channel.
    /// </summary>
    public class ActiLumeWiredSceneData
    {
        /// <summary>
        /// Level of the group
        /// </summary>
        internal int Level { get; set; }

        /// <summary>
        /// Dim behavior of the group
        /// </summary>
        internal int DimBehavior { get; set; }

    }
}
