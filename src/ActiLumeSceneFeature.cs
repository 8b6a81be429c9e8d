/*
 * Reads, writes and triggers per-channel scene settings on a light through the FeatureScript base.
 * Each Queue method builds a list of actions and hands it to QueueActions or QueueAction with the
 * Values table name, so the base decides when they run. A read first writes a command entry naming
 * the channel and scene, then reads two addresses of one memory bank. ParseSceneSetPoints gathers
 * the two replies in _valuesReadBuffer and adds one Values row once the second address arrives. A
 * write selects the channel and scene the same way, then writes both addresses between an unlock
 * and a lock and ends with another command entry.
 */
using CommLayer;
using NetworkLayout;
using System;
using System.Collections.Generic;
using System.Data;
using FeatureActiLume.Scripts;
using FeatureGenerics;
using FeatureGenerics.Scripts;
using Utility;
using FeatureActiLume;
using CommLayerInterface;
using System.Linq;

internal class ActiLumeSceneFeature : FeatureScript
{
    #region Constants
    private const int NUMBER_OF_CHANNELS = 5;
    private const ushort PRESET_CHANNEL_SETTINGS_MB = 25616;
    private const byte BASIC_PRESET_CONFIGURATION = 0x04;
    private const byte EXTENDED_PRESET_CONFIGURATION = 0x05;
    private const ushort CONTROLS_COMMAND_ENTRY_MB = 25602;
    private const byte PRESET_CHANNEL_SETTINGS_CMD = 0x74;
    #endregion
    #region Member Variables
    /// <summary>
    /// Used only by QueueSceneDataWrites to choose how many channels are written.
    /// </summary>
    private readonly bool _fullFunctionality;
    /// <summary>
    /// Holds a half-built row between the two replies of one channel read; it is replaced at the
    /// start of QueueSceneSetup and after every committed row.
    /// </summary>
    private ActiLumeSceneData _valuesReadBuffer;
    #endregion
    #region Creators
    /// <summary>
    /// The Values table columns are added in the same order that AddSceneDataRow fills its
    /// row array.
    /// </summary>
    internal ActiLumeSceneFeature(ICommunicationManager commManager, bool fullFunctionality)
        : base(commManager, null)
    {
        _fullFunctionality = fullFunctionality;
        DataTable sceneValues = new DataTable();
        sceneValues.Columns.Add(Utility.FeatureSet.ActiLumeScene.GroupDimLevel, typeof(int));
        sceneValues.Columns.Add(Utility.FeatureSet.ActiLumeScene.GroupEnableDaylight, typeof(bool));
        sceneValues.Columns.Add(Utility.FeatureSet.ActiLumeScene.GroupOverrideDaylight, typeof(bool));
        // All three Queue methods clear and reuse this one table, so it only ever holds results of
        // the latest queued operation.
        this.FeatureData.Add(Utility.FeatureSet.ActiLumeScene.Values, sceneValues);
    }
    #endregion
    #region Functions
    public override List<ushort> UsedMemoryBanks()
    {
        // The same bank number is passed to every read, write, unlock and lock call in this class.
        return new List<ushort>() { (ushort)ResourceLoader.GetInt(61) };
    }

    /// <summary>
    /// Internal function to read the scene data from the light and store that data in the scene table
    /// </summary>
    /// <param name="sceneNumber">The scene number to read the current scene data</param>
    /// <param name="node">The light to read the scene data from</param>
    internal void QueueSceneSetup(int sceneNumber, NetworkNode node)
    {
        string datatableName = Utility.FeatureSet.ActiLumeScene.Values;
        // Clearing the table and resetting the buffer here means rows from an earlier read never
        // mix with this one.
        this.FeatureData[datatableName].Clear();
        _valuesReadBuffer = new ActiLumeSceneData();

        List<Action> actionQueue = new List<Action>();
        for(int channel = ResourceLoader.GetInt(0); channel < ResourceLoader.GetInt(7); channel += ResourceLoader.GetInt(2))
        {
            // The value is copied into a variable declared inside the loop because a C# for-loop
            // variable is shared by all iterations; without the copy, every lambda would see the
            // final value of channel when it runs.
            int channelNumber = channel + ResourceLoader.GetInt(2);
            actionQueue.Add(() => { this.ControlsCommandEntryReadSceneData(channelNumber, sceneNumber, node); });

            // Queued right after the select command for the same channel, so the memory bank read
            // returns that channel's settings.
            actionQueue.Add(() => { this.ActiLumeSceneReadAll(node); });
        }

        base.QueueActions(actionQueue, datatableName, (ReadWriteStatus)ResourceLoader.GetInt(4), node);
    }

    /// <summary>
    /// Internal function to write the scene data to the light
    /// </summary>
    /// <param name="sceneData">A list of scene data to write to the light</param>
    /// <param name="sceneNumber">The scene number to write the scene data to</param>
    /// <param name="node">The light to write to</param>
    internal void QueueSceneDataWrites(List<ActiLumeSceneData> sceneData, int sceneNumber, NetworkNode node)
    {
        if (sceneData == null) { throw new ArgumentNullException(nameof(sceneData)); }
        // Every call must pass the full-length list, even when _fullFunctionality is false and
        // only the first channelCount entries are written.
        if (sceneData.Count != ResourceLoader.GetInt(7)) { throw new ArgumentException(string.Format(Strings.ResourceText38, ResourceLoader.GetInt(7))); }
        // An entry is rejected when DimLevel exceeds the GetInt(21) bound; for a DimLevel below
        // the GetInt(0) bound, rejection depends only on whether GetInt(2) is nonzero.
        if (sceneData.Any(d => (d.DimLevel >= ResourceLoader.GetInt(0)) ? (d.DimLevel > ResourceLoader.GetInt(21)) : (ResourceLoader.GetInt(2) != 0))) { throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, nameof(sceneData), $"0 -> 20480")); }
        string datatableName = Utility.FeatureSet.ActiLumeScene.Values;
        List<Action> actionQueue = new List<Action>();

        // The write path never reads from the bank, so the table stays empty after this clear.
        base.FeatureData[datatableName].Clear();
        int channelCount = _fullFunctionality ? (ResourceLoader.GetInt(7)) : (ResourceLoader.GetInt(8));
        for (int channelIndex = ResourceLoader.GetInt(0); channelIndex < channelCount; channelIndex += ResourceLoader.GetInt(2))
        {
            int channel = channelIndex + ResourceLoader.GetInt(2);
            // List entry channelIndex is written to channel channelIndex plus the GetInt(2)
            // offset, and each entry is captured per iteration for the same reason as in
            // QueueSceneSetup.
            var thisSceneData = sceneData[channelIndex];
            actionQueue.Add(() => { this.ControlsCommandEntryReadSceneData(channel, sceneNumber, node); });
            actionQueue.Add(() => { this.ActiLumeSceneWriteAll(thisSceneData, channel, sceneNumber, node); });
        }

        base.QueueActions(actionQueue, datatableName, (ReadWriteStatus)ResourceLoader.GetInt(8), node);
    }

    /// <summary>
    /// Internal function to queue a scene command for the light
    /// </summary>
    /// <param name="sceneNumber">The scene number for the command</param>
    /// <param name="node">The light to send the command to</param>
    internal void QueueSceneCommand(int sceneNumber, NetworkNode node)
    {
        // Slots other than the two set here stay zero.
        byte[] setEntryParameter = new byte[ResourceLoader.GetInt(4)];
        setEntryParameter[ResourceLoader.GetInt(0)] = (byte)sceneNumber;
        setEntryParameter[ResourceLoader.GetInt(2)] = (byte)ResourceLoader.GetInt(4);
        QueueAction(() => { this.WriteCommandEntry((ushort)ResourceLoader.GetInt(49), (byte)ResourceLoader.GetInt(62), setEntryParameter, node, ResourceLoader.GetInt(2) != 0); }, 
            Utility.FeatureSet.ActiLumeScene.Values, (ReadWriteStatus)ResourceLoader.GetInt(9), node);
    }

    /// <summary>
    /// This function adds the parsed scene data to the scene table
    /// </summary>
    /// <param name="actiLumeSceneData">The parsed scene data</param>
    private void AddSceneDataRow(ActiLumeSceneData actiLumeSceneData)
    {
        //Add data element to the local DataTable
        System.Data.DataRowCollection rowCollection = this.FeatureData[Utility.FeatureSet.ActiLumeScene.Values].Rows;
        object[] rowValues = new object[ResourceLoader.GetInt(5)];
        rowValues[ResourceLoader.GetInt(0)] = actiLumeSceneData.DimLevel;
        rowValues[ResourceLoader.GetInt(2)] = actiLumeSceneData.EnableDaylight;
        rowValues[ResourceLoader.GetInt(4)] = actiLumeSceneData.OverrideDaylight;
        rowCollection.Add(rowValues);
    }

    private void ActiLumeSceneReadAll(NetworkNode node)
    {
        // The GetInt(8) address is read before the GetInt(7) address because the parser commits a
        // row only on the GetInt(7) reply and needs the dim and daylight values already buffered.
        ReadMemoryBank((ushort)ResourceLoader.GetInt(61), (byte)ResourceLoader.GetInt(8), (byte)ResourceLoader.GetInt(2),
                        input => { ParseSceneSetPoints(input); }, node);
        ReadMemoryBank((ushort)ResourceLoader.GetInt(61), (byte)ResourceLoader.GetInt(7), (byte)ResourceLoader.GetInt(2),
                        input => { ParseSceneSetPoints(input); }, node);
    }

    private void ActiLumeSceneWriteAll(ActiLumeSceneData actiLumeSceneData, int group, int sceneNumber, NetworkNode node)
    {
        byte enableDaylight = (byte)(actiLumeSceneData.EnableDaylight ? (ResourceLoader.GetInt(2)) : (ResourceLoader.GetInt(0)));
        // The level is shifted above the daylight flag bit and truncated to a byte;
        // ParseSceneSetPoints reverses this with the GetInt(63) mask and a right shift.
        byte level = (byte)(actiLumeSceneData.DimLevel << ResourceLoader.GetInt(2));
        byte levelSettings = (byte)(enableDaylight | level);
        byte overrideDaylight = (byte)(actiLumeSceneData.OverrideDaylight ? (ResourceLoader.GetInt(2)) : (ResourceLoader.GetInt(0)));


        // Both memory bank writes and the closing command entry are placed between
        // UnlockMemoryBank and LockMemoryBank on the same bank.
        base.UnlockMemoryBank((ushort)ResourceLoader.GetInt(61), node);

        byte[] levelData = new byte[ResourceLoader.GetInt(2)];
        levelData[ResourceLoader.GetInt(0)] = levelSettings;
        base.WriteMemoryBank((ushort)ResourceLoader.GetInt(61), (byte)ResourceLoader.GetInt(8), levelData, node);

        byte[] overrideData = new byte[ResourceLoader.GetInt(2)];
        overrideData[ResourceLoader.GetInt(0)] = overrideDaylight;
        base.WriteMemoryBank((ushort)ResourceLoader.GetInt(61), (byte)ResourceLoader.GetInt(7), overrideData, node);

        byte[] parameters = new byte[ResourceLoader.GetInt(5)];
        parameters[ResourceLoader.GetInt(0)] = (byte)group;
        parameters[ResourceLoader.GetInt(2)] = (byte)sceneNumber;
        // The third parameter slot is set here, while ControlsCommandEntryReadSceneData leaves it
        // at zero; this is the only difference between the two parameter arrays.
        parameters[ResourceLoader.GetInt(4)] = (byte)ResourceLoader.GetInt(2);

        base.WriteCommandEntry((ushort)ResourceLoader.GetInt(49), (byte)ResourceLoader.GetInt(62), parameters, node, ResourceLoader.GetInt(2) != 0);

        base.LockMemoryBank((ushort)ResourceLoader.GetInt(61), node);
    }

    private void ParseSceneSetPoints(CommunicationMessage message)
    {
        // Replies from any other address are ignored.
        byte address = message.Addr;
        if (address == ResourceLoader.GetInt(8))
        {
            byte data = message.Data[ResourceLoader.GetInt(0)];
            _valuesReadBuffer.DimLevel = (data & ResourceLoader.GetInt(63)) >> ResourceLoader.GetInt(2);
            // The flag is true only when every bit of the GetInt(2) mask is set.
            _valuesReadBuffer.EnableDaylight = (data & ResourceLoader.GetInt(2)) == ResourceLoader.GetInt(2);
        }
        else if (address == ResourceLoader.GetInt(7))
        {
            byte data = message.Data[ResourceLoader.GetInt(0)];
            _valuesReadBuffer.OverrideDaylight = (data & ResourceLoader.GetInt(2)) == ResourceLoader.GetInt(2);
            // If this reply comes without an earlier GetInt(8) reply, the row is added with
            // DimLevel 0 and EnableDaylight false from the fresh buffer.
            AddSceneDataRow(_valuesReadBuffer);
            _valuesReadBuffer = new ActiLumeSceneData();
        }
    }

    private void ControlsCommandEntryReadSceneData(int channel, int sceneNumber, NetworkNode node)
    {
        // Slots after the channel and scene stay zero.
        byte[] parameter = new byte[ResourceLoader.GetInt(5)];
        parameter[ResourceLoader.GetInt(0)] = (byte)channel;
        parameter[ResourceLoader.GetInt(2)] = (byte)sceneNumber;
        base.WriteCommandEntry((ushort)ResourceLoader.GetInt(49), (byte)ResourceLoader.GetInt(62), parameter, node, ResourceLoader.GetInt(2) != 0);
    }
    #endregion
}
