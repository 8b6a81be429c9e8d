// The example host: it does the host program's part for every feature plug-in of the assembly,
// against the communication manager and device stand-ins, and prints what came back.
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using CommLayer;
using FeatureActiLume;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;

const int Version = 2;
const int Mode = 5;
var node = new DeviceNode(StringDecoder.Decode(27894), "8.2.3");
var communication = new CommunicationManager();
var featureSets = new FeatureSet.Descriptor[]
{
    FeatureSet.ActiLumeGeneral, FeatureSet.ActiLumeMode, FeatureSet.ActiLumeScene, FeatureSet.ActiLumeWiredGeneral,
    FeatureSet.ActiLumeWiredMode, FeatureSet.ActiLumeWiredScene, FeatureSet.ActiLumeWirelessGeneral, FeatureSet.ActiLumeWirelessMode
};

dynamic specialParameters = new ExpandoObject();
specialParameters.Mode = Mode;
specialParameters.FullFunctionality = true;
specialParameters.Scene = 3;
specialParameters.AvailableModes = new List<int> { 1, 2, Mode };

foreach (var type in typeof(FeatureActiLumeWirelessMode).Assembly.GetTypes().Where(t => typeof(IFeaturePlugin).IsAssignableFrom(t)))
{
    var plugin = (IFeaturePlugin)Activator.CreateInstance(type);
    bool wirelessMode = plugin.FeatureId == FeatureSet.ActiLumeWirelessMode.FeatureId;
    object special = wirelessMode ? Mode : specialParameters;
    string scriptId = wirelessMode ? FeatureSet.ActiLumeGeneral.ParametersScriptId
        : featureSets.First(f => f.FeatureId == plugin.FeatureId).ParametersScriptId;
    Console.WriteLine($"== {plugin.FeatureId}");

    FeatureViewModel model = plugin.GetViewModel(Version, specialParametersObject: special);
    try
    {
        plugin.InitializeViewModel(null, model, node);
        Console.WriteLine($"defaults:  {Describe(model)}");
    }
    catch (Exception exception)
    {
        Console.WriteLine($"defaults:  not applied: {exception.GetType().Name}: {exception.Message}");
    }

    FeatureDataHandlerBase handler = plugin.GetDataHandler(model);
    handler.Script = plugin.GetScript(scriptId, communication, special);
    handler.ReadNode = node;
    handler.WriteNode = node;

    int logged = communication.Device(node).Log.Count;
    handler.WriteConfiguration();
    Console.WriteLine($"written:   {communication.Device(node).Log.Count - logged} device entries");
    handler.ReadConfiguration();
    Console.WriteLine($"read back: {Describe((FeatureViewModel)handler.TempModel)}");

    var file = (IFileDataHandler)handler;
    FeatureData saved = file.GetFeatureData(true);
    FeatureViewModel loaded = file.SetFeatureData(saved, true, true);
    Console.WriteLine($"saved:     {string.Join(", ", saved.ItemData.Keys)}");
    Console.WriteLine($"loaded:    {(loaded == null ? "nothing" : Describe(loaded))}");
    foreach (string error in handler.ErrorMessages)
    {
        Console.WriteLine($"error:     {error}");
    }
}

static string Describe(FeatureViewModel model)
{
    return string.Join(", ", model.Parameters.Select(p => p.Key + "=" + Value(p.Value.Serialize())));
}

static string Value(SerializedFeatureItemData item)
{
    return item.ItemValues.Count == 0 ? item.Value : "[" + string.Join(" ", item.ItemValues.Select(Value)) + "]";
}
