/*
 * Applies ActiLume defaults to a general ActiLume view model, with the defaults chosen by a
 * network node's name and device version. The internal overload validates the model and casts it.
 * The private overload looks up the defaults and writes the values in place.
 */
using DeviceLayerInterface;
using FeatureActiLume.ViewModel;
using FeatureGenerics;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using System;

internal static class ActiLumeConfigurator
{
    #region methods

    #region internal
    internal static void ApplyModelDefaults(IDeviceProperties properties, FeatureViewModel model, NetworkNode networkNode)
    {
        if (model == null)
            throw new ArgumentException(FeatureGenericStrings.Validator_ViewModelIsNull);

        ActiLumeGeneralViewModelData GeneralViewModel = model as ActiLumeGeneralViewModelData;
        if (GeneralViewModel == null)
            throw new InvalidCastException("Something went wrong casting your view model");

        ApplyModelDefaults(GeneralViewModel, networkNode);
    }
    #endregion
    #region private
    private static void ApplyModelDefaults(ActiLumeGeneralViewModelData model, NetworkNode networkNode)
    {
        // Nodes that are not device nodes, null included, leave the model unchanged and raise no
        // error.
        DeviceNode node = networkNode as DeviceNode;
        if (node == null)
            return;

        model.ApplyDeviceDefaults(ActiLumeGeneralDefaultsFactory.GetGeneralDefaults(networkNode.Name, node.Version));
    }

    #endregion

    #endregion
}
