using DeviceLayerInterface;
using FeatureActiLume.ViewModel;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using System;
using Utility;

namespace FeatureActiLume
{
    /// <summary>
    /// Class Definition of Acti Lume wireless Mode
    /// </summary>
    public class FeatureActiLumeWirelessMode : IFeaturePlugin
    {
        #region IFeaturePlugin members

        /// <summary>
        /// Gets the feature identifier.
        /// </summary>
        /// <value>Feature ID of the Feature.</value>
        public string FeatureId => FeatureSet.ActiLumeWirelessMode.FeatureId;
        
        /// <summary>
        /// To be used to get the feature script of this feature
        /// </summary>
        /// <param name="scriptId">Id of the Script</param>
        /// <param name="commManager">To be used for performing communication</param>
        /// <param name="specialParametersObject">Special Object Paramater</param>
        /// <returns></returns>
        public FeatureScript GetScript(string scriptId, CommLayer.ICommunicationManager commManager, object specialParametersObject = null)
        {
            // Script ids from two feature sets are served here: the general parameters id also
            // maps to a wireless-mode handler.
            switch (scriptId)
            {
                case var _ when scriptId == Utility.FeatureSet.ActiLumeWirelessMode.ReadLitePVersionScriptId:
                    return new ActiLumeWirelessModeScript(commManager);
                case var _ when scriptId == Utility.FeatureSet.ActiLumeGeneral.ParametersScriptId:
                    return new WirelessModeGeneralHandler(commManager);
            }
            // Any other script id yields null, so callers must check the result before running a
            // script.
            return null;
        }

        /// <summary>
        /// To be used for returning the View Model Object corresponding to this featur
        /// </summary>
        /// <param name="featureVersion">Feature version of the feature to be created (This should be same as this Feature's featureVersion)</param>
        /// <param name="featureId">Id of the Feature</param>
        /// <param name="readableName">Readable Name of the Feature</param>
        /// <param name="specialParametersObject">Special Object Paramater</param>
        /// <returns></returns>
        public FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, dynamic specialParametersObject = null)
        {
            // Without special parameters no view model is built and null is returned; the same
            // object is passed as two constructor arguments.
            if (specialParametersObject != null)
            {
                // The id and short name always come from the wireless-mode feature set, so the
                // featureId and readableName arguments are ignored.
                return new ActiLumeWirelessModeViewModel(FeatureSet.ActiLumeWirelessMode.FeatureId, FeatureSet.ActiLumeWirelessMode.ShortName, specialParametersObject, featureVersion, specialParametersObject);
            }

            return null;
        }

        /// <summary>
        /// To be run once the device is switched on
        /// </summary>
        /// <param name="properties">Device Properties</param>
        /// <param name="viewModel">Feature View Model</param>
        /// <param name="readNode">Network Node which is required to be read</param>
        public void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkLayout.NetworkNode readNode = null)
        {
            // Initialisation is handed to WirelessModeApplier with the same properties, view model
            // and node.
            WirelessModeApplier.Apply(properties, viewModel, readNode);
        }

        /// <summary>
        /// Gets the data handler.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="featureSet">The feature set.</param>
        /// <param name="privilegesData">The privileges data.</param>
        /// <returns></returns>
        public FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null, PrivilegesData privilegesData = null)
        {
            // The "as" cast gives null for any other view model type, so the handler receives null
            // rather than an exception.
            return new ActiLumeWirelessModeDataHandler(viewModel as ActiLumeWirelessModeViewModel);
        }
        #endregion
    }
}
