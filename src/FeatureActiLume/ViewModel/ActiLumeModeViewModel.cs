/*
 * Mode-specific ActiLume view model that ties its event subscriptions to construction and to
 * copying. It subscribes once the base constructors have finished. Its Copy removes the
 * subscriptions, lets the base copy run, subscribes again and then raises one change notification.
 */
using FeatureGenerics.ViewModel;

namespace FeatureActiLume.ViewModel {
    /// <summary>
    /// Provides Mode specific model data of an ActiLume.
    /// </summary>
    public sealed class ActiLumeModeViewModel : ActiLumeModeViewModelData {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public ActiLumeModeViewModel(string featureId, string readableName,
                                     int mode,
                                     bool fullFunctionality,
                                     int featureVersion = 1,
                                     int? featureIdExtension = null) : base(featureId, readableName,
                                                                            mode,
                                                                            fullFunctionality,
                                                                            featureVersion,
                                                                            featureIdExtension) {
            // Runs after the base constructors complete, so values they set are in place before
            // any handler is attached.
            SubscribeEvents();

        }

        #endregion Constructors


        #region methods
        #region public

        /// <summary>
        /// See <see cref="FeatureViewModel.Copy(FeatureViewModel)"/> for details.
        /// </summary>
        public override void Copy(FeatureViewModel model) {
            // Subscriptions are removed before base.Copy and restored after it, so the base copy
            // runs with no handlers attached.
            UnsubscribeEvents();

            base.Copy(model);

            SubscribeEvents();

            base.InvokeViewModelChanged(true);
        }
        #endregion public
        #endregion methods
    }
}
