/*
 * Applies device-specific defaults to a wireless-mode view model. The public Apply checks that the
 * model is non-null and of the wireless-mode type, then the private overload resolves defaults
 * from the node's name and device version.
 */
using System;
using DeviceLayerInterface;
using FeatureActiLume.ViewModel;
using FeatureGenerics;
using FeatureGenerics.ViewModel;
using NetworkLayout;

internal static class WirelessModeApplier
{
    internal static void Apply(IDeviceProperties properties, FeatureViewModel model, NetworkNode networkNode)
    {
        if (model == null)
        {
            throw new ArgumentException(FeatureGenericStrings.Validator_ViewModelIsNull);
        }

        if (!(model is ActiLumeWirelessModeViewModelData viewModel))
        {
            throw new InvalidCastException("An unexpected exception occurred");
        }

        Apply(viewModel, networkNode);
    }

    private static void Apply(ActiLumeWirelessModeViewModelData model, NetworkNode networkNode)
    {
        // Nodes that are not device nodes have no version to resolve defaults from, so the model
        // is left unchanged.
        var deviceNode = networkNode as DeviceNode;
        if (deviceNode is null)
        {
            return;
        }

        model.ApplyDeviceDefaults(
            ModeDefaultsResolver.ResolveModeDefaults(
                networkNode.Name, deviceNode.Version));
    }
}
