/*
 * Applies mode defaults to a feature view model from a network node. The public overload rejects a
 * null model and any model that is not ActiLumeModeViewModelData. The private overload looks up
 * defaults by the node's name and version, and leaves the model unchanged unless the node is a
 * DeviceNode.
 */
using System;
using DeviceLayerInterface;
using FeatureActiLume.ViewModel;
using FeatureGenerics.ViewModel;
using NetworkLayout;

internal static class ActiLumeNodeBinder
{
    internal static void ApplyToNetworkNode(IDeviceProperties properties, FeatureViewModel model, NetworkNode networkNode)
    {
        if (model == null)
            throw new ArgumentException(FeatureGenerics.FeatureGenericStrings.Validator_ViewModelIsNull);

        if (!(model is ActiLumeModeViewModelData modeModel))
            throw new InvalidCastException("Invalid model has been set");

        ApplyToNetworkNode(modeModel, networkNode);
    }

    private static void ApplyToNetworkNode(ActiLumeModeViewModelData model, NetworkNode networkNode)
    {
        if (!(networkNode is DeviceNode deviceNode))
            return;

        model.ApplyModeDefaults(ActiLumeModeDefaultsFactory.GetModeDefaults(networkNode.Name, deviceNode.Version));
    }
}
