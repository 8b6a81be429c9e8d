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

// Runs every IFeaturePlugin type in the ActiLume assembly through the host's sequence and prints
// each result: build a view model, apply defaults, write through a data handler and its script,
// read back, then save and reload feature data. One CommunicationManager and one DeviceNode are
// shared by all plug-ins, so device log entries pile up from feature to feature. Step catches each
// stage's exception, so one failure does not stop the later stages.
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
specialParameters.NumberOfModes = 16;
specialParameters.AvailableModes = new List<int> { 1, 2, Mode };

foreach (var type in typeof(FeatureActiLumeWirelessMode).Assembly.GetTypes().Where(t => typeof(IFeaturePlugin).IsAssignableFrom(t)))
{
    var plugin = (IFeaturePlugin)Activator.CreateInstance(type);
    // The wireless mode plug-in gets the bare Mode integer instead of the expando object, and the
    // ActiLumeGeneral script id. Any other plug-in whose id is missing from featureSets makes
    // First throw outside Step, which ends the loop.
    bool wirelessMode = plugin.FeatureId == FeatureSet.ActiLumeWirelessMode.FeatureId;
    object special = wirelessMode ? Mode : specialParameters;
    string scriptId = wirelessMode ? FeatureSet.ActiLumeGeneral.ParametersScriptId
        : featureSets.First(f => f.FeatureId == plugin.FeatureId).ParametersScriptId;
    Console.WriteLine($"== {plugin.FeatureId}");

    FeatureViewModel model = plugin.GetViewModel(Version, specialParametersObject: special);
    Step("defaults", () =>
    {
        plugin.InitializeViewModel(null, model, node);
        return Describe(model);
    });

    FeatureDataHandlerBase handler = plugin.GetDataHandler(model);
    // Script, ReadNode and WriteNode must be set before the write and read steps use the handler.
    handler.Script = plugin.GetScript(scriptId, communication, special);
    handler.ReadNode = node;
    handler.WriteNode = node;

    Step("written", () =>
    {
        // Counting before the write turns the log into a per-write figure: 12 entries before and
        // 15 after prints "3 device entries".
        int logged = communication.Device(node).Log.Count;
        handler.WriteConfiguration();
        return $"{communication.Device(node).Log.Count - logged} device entries";
    });
    Step("read back", () =>
    {
        handler.ReadConfiguration();
        return Describe((FeatureViewModel)handler.TempModel);
    });

    var file = (IFileDataHandler)handler;
    FeatureData saved = null;
    Step("saved", () =>
    {
        saved = file.GetFeatureData(true);
        return string.Join(", ", saved.ItemData.Keys);
    });
    Step("loaded", () =>
    {
        // Uses what the "saved" step stored, which is still null if that step threw.
        FeatureViewModel loaded = file.SetFeatureData(saved, true, true);
        return loaded == null ? "nothing" : Describe(loaded);
    });
    foreach (string error in handler.ErrorMessages)
    {
        Console.WriteLine($"error:     {error}");
    }
}

// Runs one step of the host's part and prints what came back, or what it threw.
static void Step(string name, Func<string> step)
{
    string result;
    try
    {
        result = step();
    }
    catch (Exception exception)
    {
        result = $"failed: {exception.GetType().Name}: {exception.Message}";
    }
    // Pads the label to 11 characters, left-aligned, so results line up: "defaults:" gets two
    // trailing spaces.
    Console.WriteLine($"{name + ":",-11}{result}");
}

static string Describe(FeatureViewModel model)
{
    return string.Join(", ", model.Parameters.Select(p => p.Key + "=" + Value(p.Value.Serialize())));
}

static string Value(SerializedFeatureItemData item)
{
    // Recurses: a leaf prints its Value, and an item with children prints them bracketed and
    // space-separated, such as "[1 2 5]".
    return item.ItemValues.Count == 0 ? item.Value : "[" + string.Join(" ", item.ItemValues.Select(Value)) + "]";
}
