/*
 * Binds a feature view model to a network node. The model must be ActiLume wireless general
 * view-model data, and only when the node is a DeviceNode are its parameter values overwritten
 * with defaults resolved from the node's name and its device version.
 */
using DeviceLayerInterface;
using FeatureActiLume.ViewModel;
using NetworkLayout;

internal static class ViewModelBinder
{
    internal static void BindViewModel(IDeviceProperties properties, FeatureGenerics.ViewModel.FeatureViewModel model, NetworkNode networkNode)
    {
        if (model == null)
        {
            throw new System.ArgumentException(FeatureGenerics.FeatureGenericStrings.Validator_ViewModelIsNull);
        }

        var vm = model as ActiLumeWirelessGeneralViewModelData;
        if (vm == null)
        {
            throw new System.InvalidCastException($"Expected {nameof(ActiLumeWirelessGeneralViewModelData)} for feature ActiLumeWirelessGeneral");
        }

        UpdateActiLumeWirelessGeneralModelData(vm, networkNode);
    }

    private static void UpdateActiLumeWirelessGeneralModelData(ActiLumeWirelessGeneralViewModelData model, NetworkNode networkNode)
    {
        var deviceNode = networkNode as DeviceNode;
        // Any other kind of node leaves the model unchanged and raises no error.
        if (deviceNode == null)
        {
            return;
        }

        model.ApplyDeviceDefaults(GeneralDefaultsResolver.ResolveGeneralDefaults(networkNode.Name, deviceNode.Version));
    }
}
