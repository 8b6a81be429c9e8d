// Stand-in for the host framework's plug-in interfaces, as the host calls them.
using System.Collections.Generic;
using DeviceLayerInterface;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;

namespace FeatureGenerics.Interfaces
{
    /// <summary>A feature set descriptor.</summary>
    public interface IFeatures
    {
        string FeatureId { get; }
    }

    public interface IFeaturePlugin
    {
        string FeatureId { get; }
        FeatureScript GetScript(string scriptId, CommLayer.ICommunicationManager commManager, object specialParametersObject = null);
        FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, dynamic specialParametersObject = null);
        void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null);
        FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null, PrivilegesData privilegesData = null);
    }

    public interface IFeatureConversion
    {
        bool ConversionPossible(FeatureData data, int targetVersion);
        void ConvertData(FeatureData data, int targetVersion, List<string> warnings);
    }
}
