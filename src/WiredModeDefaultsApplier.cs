/*
 * Applies device-specific wired mode defaults to a view model when a network node is chosen. The
 * public entry checks that the model is present and is a wired mode model, and throws if not. The
 * private overload acts only on device nodes and looks up defaults by node name and device
 * version.
 */
using DeviceLayerInterface;
using FeatureActiLume.ViewModel;
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWiredDefaults;
using FeatureGenerics.FeatureGenericProperties;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using System;


internal static class WiredModeDefaultsApplier
{
    internal static void ApplyWiredModeDefaults(IDeviceProperties properties, FeatureViewModel model, NetworkNode networkNode)
    {
        if (model is null)
        {
            // A null model is reported as an argument error, not a null reference.
            throw new ArgumentException(FeatureGenerics.FeatureGenericStrings.Validator_ViewModelIsNull);
        }

        // Any other view model type ends in an InvalidCastException.
        var wiredModel = model as ActiLumeWiredModeViewModelData;
        if (wiredModel is null)
        {
            throw new InvalidCastException("UpdateForNodeSelection: Unexpected type");
        }
        ApplyWiredModeDefaults(wiredModel, networkNode);
    }

    private static void ApplyWiredModeDefaults(ActiLumeWiredModeViewModelData model, NetworkNode networkNode)
    {
        // Nodes that are not devices are skipped without any change.
        if (!(networkNode is DeviceNode deviceNode))
        {
            return;
        }
        // The factory is called twice, once for the defaults applied to the model and once for
        // DeviceRealDefaults.
        model.ApplyDeviceDefaults(ActiLumeWiredModeDefaultsFactory.GetDefaults(networkNode.Name, deviceNode.Version));
        model.DeviceRealDefaults = ActiLumeWiredModeDefaultsFactory.GetDefaults(networkNode.Name, deviceNode.Version);
    }
}
