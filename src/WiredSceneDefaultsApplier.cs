/*
 * Checks that a view model is a wired scene model and, when the network node is a device node,
 * fetches defaults for that node's name and version and writes them into every group of the model.
 */
using System;
using DeviceLayerInterface;
using FeatureActiLume.ViewModel;
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWiredDefaults;
using FeatureGenerics;
using FeatureGenerics.FeatureInterface;
using FeatureGenerics.ViewModel;
using FeatureGenerics.ViewModel.Resources;
using NetworkLayout;
using Utility.Configurations;

internal static class WiredSceneDefaultsApplier
{
    internal static void ApplyDefaults(IDeviceProperties properties, FeatureViewModel model, NetworkNode networkNode)
    {
        // A null model throws ArgumentException and a model of another type throws
        // InvalidCastException, so ApplyNodeDefaults always receives a wired scene model.
        if (model == null)
            throw new ArgumentException(FeatureGenericStrings.Validator_ViewModelIsNull);

        if (!(model is ActiLumeWiredSceneViewModelData wiredSceneModel))
            throw new InvalidCastException("The view model is not of the expected type.");

        ApplyNodeDefaults(wiredSceneModel, networkNode);
    }

    private static void ApplyNodeDefaults(ActiLumeWiredSceneViewModelData model, NetworkNode networkNode)
    {
        // Nodes that are not device nodes have no version to look up, so the model is left
        // unchanged without error.
        if (!(networkNode is DeviceNode deviceNode))
            return;

        model.ApplyDeviceDefaults(ActiLumeWiredSceneDefaultsFactory.GetDefaults(networkNode.Name, deviceNode.Version));
    }
}
