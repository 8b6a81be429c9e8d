using System.Collections.Generic;
using System.Dynamic;
using CommLayer;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.ViewModel;
using NetworkLayout;

namespace FeatureActiLume.Tests
{
    /// <summary>
    /// Does the host's part for one feature: its view model, initialised for a device node, and its
    /// data handler joined to the feature's script over the device stand-in.
    /// </summary>
    internal sealed class Harness
    {
        public static readonly DeviceNode Node = new DeviceNode(StringDecoder.Decode(27894), "8.2.3");

        /// <param name="node">The node to initialise, read and write; a device node by default.</param>
        public Harness(IFeaturePlugin plugin, int version, object special, string scriptId, NetworkNode node = null)
        {
            NodeInUse = node ?? Node;
            Model = plugin.GetViewModel(version, specialParametersObject: special);
            plugin.InitializeViewModel(null, Model, NodeInUse);
            Handler = plugin.GetDataHandler(Model);
            Handler.Script = plugin.GetScript(scriptId, Communication, special);
            Handler.ReadNode = NodeInUse;
            Handler.WriteNode = NodeInUse;
        }

        public NetworkNode NodeInUse { get; }

        public CommunicationManager Communication { get; } = new CommunicationManager();
        public FeatureViewModel Model { get; }
        public FeatureDataHandlerBase Handler { get; }
        public IFileDataHandler File => (IFileDataHandler)Handler;
        public MemoryBankDevice Device => Communication.Device(NodeInUse);
        public List<string> Log => Device.Log;
        public List<string> Errors => Handler.ErrorMessages;

        /// <summary>The special parameters object the host passes: an ExpandoObject with these values.</summary>
        public static object Special(object values)
        {
            IDictionary<string, object> special = new ExpandoObject();
            foreach (var property in values.GetType().GetProperties())
            {
                special[property.Name] = property.GetValue(values);
            }
            return special;
        }

        /// <summary>The read model the handler filled.</summary>
        public T Read<T>() where T : FeatureViewModel
        {
            Handler.ReadConfiguration();
            return (T)Handler.TempModel;
        }

        /// <summary>Saves the model and loads the saved data through a fresh plug-in's handler.</summary>
        public static FeatureViewModel SaveAndLoad(Harness from, Harness into)
        {
            return into.File.SetFeatureData(from.File.GetFeatureData(true), true, true);
        }
    }
}
