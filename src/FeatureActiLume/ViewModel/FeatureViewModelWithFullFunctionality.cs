/*
 * Extends the base feature view model with a settable FullFunctionality flag, passes constructor
 * arguments (version defaulting to 1, no ID extension) to the base, and makes subclasses supply
 * Clone and device comparison.
 */
using FeatureGenerics.ViewModel;

namespace FeatureActiLume.ViewModel
{
    public abstract class FeatureViewModelWithFullFunctionality : FeatureViewModel
    {
        protected FeatureViewModelWithFullFunctionality(string featureId,
                               string readableName,
                               int featureVersion = 1,
                               int? featureIdExtension = null) : base(featureId, readableName, featureVersion, featureIdExtension)
        {
        }

        public bool FullFunctionality { get; set; }

        public abstract override object Clone();

        public abstract override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration);
    }
}
