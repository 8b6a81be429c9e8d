/*
 * A scene view model that subscribes its events once at construction. Copy unsubscribes, lets the
 * base class copy the data, resubscribes, and then raises one view-model change.
 */
namespace FeatureActiLume.ViewModel
{
    public sealed class ActiLumeSceneViewModel : ActiLumeSceneViewModelData
    {
        public ActiLumeSceneViewModel(string featureId, string readableName, int scene, bool fullFunctionality, int featureVersion=1, int? featureIdExtension = null) 
            : base(featureId, readableName, scene, fullFunctionality, featureVersion, featureIdExtension) 
        {
            SubscribeEvents();
        }

        public override void Copy(FeatureGenerics.ViewModel.FeatureViewModel model)
        {
            UnsubscribeEvents();
            base.Copy(model);
            SubscribeEvents();

            InvokeViewModelChanged(false);
        }
    }
}
