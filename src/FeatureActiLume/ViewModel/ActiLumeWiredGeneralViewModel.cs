using FeatureGenerics.ViewModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
namespace FeatureActiLume.ViewModel
{
    /// <summary>
    /// Indicates mutability (or lack of mutability) for an ActiLume general parameters model.
    /// For information about the usage of this object, see <strong>viewModelUsageDetails fb149115</strong> in the <see cref="FeatureGenerics.ViewModel"/> namespace.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public sealed class ActiLumeWiredGeneralViewModel : ActiLumeWiredGeneralViewModelData
    {
        #region Constructors

        /// <summary>
        /// An ActiLume wired dimming general view model.
        /// </summary>
        /// <param name="featureId">The feature ID.</param>
        /// <param name="readableName">A name that describes the feature.</param>
        /// <param name="availableModes">The modes that can be selected.</param>
        /// <param name="featureVersion">The version of the feature.</param>
        /// <param name="featureIdExtension">A unique value used to differentiate multiple views of features with the same feature ID in the same enclosure.</param>
        public ActiLumeWiredGeneralViewModel(string featureId, string readableName, List<int> availableModes, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, availableModes, featureVersion, featureIdExtension)
        {
            // Subscribes after the base constructor has finished, so the events it raises while
            // building do not reach these handlers.
            SubscribeEvents();
        }

        #endregion

        #region ViewModel Methods

        /// <summary>
        /// Events are detached during base.Copy so the copy does not trigger the per-parameter
        /// handlers, then one change event is raised for the whole copy.
        /// </summary>
        public override void Copy(FeatureViewModel model)
        {
            UnsubscribeEvents();
            base.Copy(model);
            SubscribeEvents();
            // The false argument is passed through as is; its meaning is defined by the base
            // class.
            InvokeViewModelChanged(false);
        }
        
        #endregion 
    }
}
