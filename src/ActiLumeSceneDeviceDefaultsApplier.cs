/*
 * Checks that the given feature view model is an ActiLume scene model. When the network node is a
 * device node, it fills every scene group with the defaults that the factory picks from the node's
 * name and version.
 */
using DeviceLayerInterface;
using FeatureActiLume;
using FeatureActiLume.ViewModel;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using System;

internal static class ActiLumeSceneDeviceDefaultsApplier
{
    internal static void ApplyDeviceDefaults(IDeviceProperties properties, FeatureViewModel model, NetworkNode networkNode)
    {
        if (model == null)
            throw new System.ArgumentException(FeatureGenerics.FeatureGenericStrings.Validator_ViewModelIsNull);

        if (!(model is ActiLumeSceneViewModelData))
            throw new InvalidCastException(Strings.ERROR_InvalidViewModel);

        InitializeWithDefaults((ActiLumeSceneViewModelData)model, networkNode);
    }

    private static void InitializeWithDefaults(ActiLumeSceneViewModelData model, NetworkNode networkNode)
    {
        // Any other kind of node returns here and leaves the model as it was, with no error.
        if (!(networkNode is DeviceNode deviceNode))
            return;

        model.ApplyDeviceDefaults(ActiLumeSceneDefaultsFactory.GetSceneDefaults(networkNode.Name, deviceNode.Version));
    }
}
