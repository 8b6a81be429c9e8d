using DeviceLayerInterface;
using FeatureActiLume.ViewModel;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using Utility;

namespace FeatureActiLume
{
    /// <summary>
    /// Class Definition of Acti Lume Mode
    /// </summary>
    public class FeatureActiLumeMode : IFeaturePlugin
    {
        #region IFeaturePlugin members

        /// <summary>
        /// Gets the feature identifier.
        /// </summary>
        /// <value>Feature ID of the Feature.</value>
        public string FeatureId => FeatureSet.ActiLumeMode.FeatureId;

        /// <summary>
        /// To be used to get the feature script of this feature
        /// </summary>
        /// <param name="scriptId">Id of the Script</param>
        /// <param name="commManager">To be used for performing communication</param>
        /// <param name="specialParametersObject">Special parameters: FullFunctionality, as given to GetViewModel.</param>
        /// <returns>The script, or null for any other script id.</returns>
        public FeatureScript GetScript(string scriptId, CommLayer.ICommunicationManager commManager, object specialParametersObject = null)
        {
            if (scriptId == FeatureSet.ActiLumeMode.ParametersScriptId)
            {
                bool fullFunctionality = ((dynamic)specialParametersObject).FullFunctionality;
                return new ActiLumeModeScript(commManager, fullFunctionality);
            }

            return null;
        }

        /// <summary>
        /// To be used for returning the View Model Object corresponding to this feature
        /// </summary>
        /// <param name="featureVersion">Feature version of the feature to be created</param>
        /// <param name="featureId">Id of the Feature</param>
        /// <param name="readableName">Readable Name of the Feature</param>
        /// <param name="specialParametersObject">Special parameters: Mode and FullFunctionality.</param>
        /// <returns>The view model, or null without special parameters.</returns>
        public FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, dynamic specialParametersObject = null)
        {
            if (specialParametersObject != null)
            {
                int mode = specialParametersObject.Mode;
                bool fullFunctionality = specialParametersObject.FullFunctionality;
                return new ActiLumeModeViewModel(FeatureSet.ActiLumeMode.FeatureId, FeatureSet.ActiLumeMode.ShortName, mode, fullFunctionality, featureVersion, mode);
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
            ActiLumeNodeBinder.ApplyToNetworkNode(properties, viewModel, readNode);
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
            return new ActiLumeModeDataHandler(viewModel as ActiLumeModeViewModel);
        }
        #endregion
    }
}
