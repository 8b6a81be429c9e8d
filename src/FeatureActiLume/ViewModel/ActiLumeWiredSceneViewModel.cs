/*
 * A scene view model that adds event wiring on top of its base data class. Copy detaches its
 * handlers while the base copies state, reattaches them, and then raises a single
 * view-model-changed notification.
 */
using FeatureGenerics.ViewModel;

namespace FeatureActiLume.ViewModel
{
    public sealed class ActiLumeWiredSceneViewModel : ActiLumeWiredSceneViewModelData
    {
        #region Constructor
        public ActiLumeWiredSceneViewModel(string featureId, string readableName, int scene, bool fullFunctionality, int featureVersion = 1, int? featureIdExtension = null) :
            base(featureId, readableName, scene, fullFunctionality, featureVersion, featureIdExtension)
        {
            SubscribeEvents();
        }
        #endregion
        #region MyViewModelHasChanged_To_ViewModelHasChanged

        public override void Copy(FeatureViewModel model)
        {
            // Detached so that copying the base state does not raise events for each separate
            // change.
            UnsubscribeEvents();
            base.Copy(model);
            SubscribeEvents();
            // One notification after the copy completes, passing false.
            InvokeViewModelChanged(false);
        }
        #endregion
    }
}
