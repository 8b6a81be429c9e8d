/*
 * Gives the scene dim-level range: zero up to a maximum ResourceLoader supplies on each read.
 */
using System.Diagnostics.CodeAnalysis;

namespace FeatureActiLume.ViewModelDefaults
{
    [ExcludeFromCodeCoverage]
    public static class ActiLumeSceneViewModelDefaults
    {
        public static int MinDimLevel => 0;
        public static int MaxDimLevel => ResourceLoader.GetInt(21);
    }
}
