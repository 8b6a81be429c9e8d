/*
 * Loads device-specific default values into an ActiLume wired general view model. The public entry
 * point checks and casts the model, then the private overload looks up defaults from the node's
 * name and version.
 */
using System;
using FeatureGenerics.Interface;
using NetworkLayout;
using DeviceLayerInterface;
using FeatureGenerics.ViewModel;
using FeatureActiLume;
using FeatureActiLume.ViewModel;

internal static class DeviceLayoutUpdater
{
    /// <summary>
    /// Throws ArgumentException for a null model and InvalidCastException for any other view model
    /// type.
    /// </summary>
    internal static void ApplyModelDefaults(IDeviceProperties properties, FeatureViewModel model, NetworkNode networkNode)
    {
        if (model == null)
        {
            throw new ArgumentException(FeatureGenerics.FeatureGenericStrings.Validator_ViewModelIsNull);
        }

        if (!(model is ActiLumeWiredGeneralViewModelData))
        {
            throw new InvalidCastException(Strings.UpdateModelFailedSinceModelIsNoLightingEngineModel);
        }

        var typedModel = (ActiLumeWiredGeneralViewModelData)model;
        ApplyModelDefaults(typedModel, networkNode);
    }

    private static void ApplyModelDefaults(ActiLumeWiredGeneralViewModelData model, NetworkNode networkNode)
    {
        // Nodes that are not a DeviceNode leave the model unchanged, because only a DeviceNode
        // supplies the Version used for the lookup.
        if (!(networkNode is DeviceNode device)) return;
        model.LoadDeviceDefaults(WiredDefaultsResolver.ResolveForDevice(networkNode.Name, device.Version));
    }


}
