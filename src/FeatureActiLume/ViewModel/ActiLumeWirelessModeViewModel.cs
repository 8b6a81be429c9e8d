/*
 * Keeps event subscriptions alive from construction onward and drops them while Copy overwrites
 * state, restoring them before it raises the change notification.
 */
namespace FeatureActiLume.ViewModel
{
    public sealed class ActiLumeWirelessModeViewModel : ActiLumeWirelessModeViewModelData
    {
        public ActiLumeWirelessModeViewModel(string featureId, string readableName, int mode, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, mode, featureVersion, featureIdExtension)
        {
            SubscribeEvents();
        }

        public override void Copy(FeatureGenerics.ViewModel.FeatureViewModel model)
        {
            UnsubscribeEvents();
            base.Copy(model);
            SubscribeEvents();
            InvokeViewModelChanged(true);
        }
    }
}
