using System;
using System.Collections.Generic;
using System.Linq;
using CommLayer;
using CommLayerInterface;
using FeatureGenerics.Scripts;
using NetworkLayout;
using Strings = FeatureActiLume.Strings;
using FeatureActiLume.Scripts;
using Utility;
using System.Data;
using FeatureGenericStrings = FeatureGenerics.FeatureGenericStrings;

internal class ActiLumeWiredSceneFeature : FeatureScript
{
    #region Constants

    /// <summary>Number of channels in a scene</summary>
    private const Int32 NUMBER_OF_CHANNELS = 5;

    /// <summary>
    /// Memory bank address for the preset channel settings
    /// </summary>
    private const UInt16 PRESET_CHANNEL_SETTINGS_MB = 0x6444;

    /// <summary>
    /// Command Sequence Index for the Preconfiguration
    /// </summary>
    private const Byte PRESET_CONFIGURATION = 4;

    /// <summary>
    /// Memory bank address for the control MB entries
    /// </summary>
    private const UInt16 CONTROLS_COMMAND_ENTRY_MB = 0x643D;

    /// <summary>
    /// Command type to use with the command MB entries
    /// </summary>
    private const Byte PRESET_CHANNEL_SETTINGS_CMD = 0x74;

    /// <summary>
    /// Value for the "value mode" command field to mark that the dim behavior should be automatic.
    /// </summary>
    private const Int32 VM_DIM_BEHAVIOR_AUTO = 0x00;

    /// <summary>
    /// Value for the "value mode" command field to mark that the dim behavior should be ignored.
    /// </summary>
    private const Int32 VM_DIM_BEHAVIOR_IGNORE = 0x01;

    /// <summary>
    /// Value for the "value mode" command field to mark that the dim behavior should be manual.
    /// </summary>
    private const Int32 VM_DIM_BEHAVIOR_MANUAL = 0x02;

    /// <summary>
    /// Memory bank value for the auto dimming behavior.
    /// </summary>
    private const Int32 MB_DIM_BEHAVIOR_AUTO = 0xFE;

    /// <summary>
    /// Memory bank value for the ignore dimming behavior.
    /// </summary>
    private const Int32 MB_DIM_BEHAVIOR_IGNORE = 0xFF;


    #endregion

    #region Private fields

    /// <summary>
    /// Used to determine data validity
    /// </summary>
    private readonly Boolean _fullFunctionality;

    /// <summary>
    /// Used when reading values from the device as a temporary buffer
    /// </summary>
    private ActiLumeWiredSceneData _valuesReadBuffer;

    #endregion

    #region Constructor

    internal ActiLumeWiredSceneFeature(ICommunicationManager commManager, Boolean fullFunctionality)
        : base(commManager, null)
    {
        DataTable tmpTable;

        _fullFunctionality = fullFunctionality;

        {
            // Add the ActiLumeWiredScene table and its columns
            tmpTable = new DataTable();
            tmpTable.Columns.Add(FeatureSet.ActiLumeWiredScene.GroupDimBehavior, typeof(Int32));
            tmpTable.Columns.Add(FeatureSet.ActiLumeWiredScene.GroupDimLevel, typeof(Int32));

            this.FeatureData.Add(FeatureSet.ActiLumeWiredScene.Values, tmpTable);
        }
    }

    #endregion

    public override List<UInt16> UsedMemoryBanks()
    {
        // Only the channel-settings bank is listed; the command-entry bank is written to but not
        // reported here.
        return new List<ushort>() { PRESET_CHANNEL_SETTINGS_MB };
    }

    #region ActiLumeWiredScene

    internal void QueueChannelSettings(Int32 sceneNumber, NetworkNode node)
    {
        // Clear the databases
        // We want to update all the values in the scene so clear the table
        // Create the list that will be used to write the command entries
        // Write all of the channel settings for all of the fixtures in the scene
        // Create the lambda to read the data back from the device

        {
            String thisFeatKey;
            List<Action> queuedActions;

            thisFeatKey = FeatureSet.ActiLumeWiredScene.Values;

            this.FeatureData[thisFeatKey].Clear();

            // The read buffer is reset before queuing because the read callbacks fill it and add a
            // row from it.
            _valuesReadBuffer = new ActiLumeWiredSceneData();

            queuedActions = new List<Action>();

            for (int i = 0; i < NUMBER_OF_CHANNELS; i++)
            {
                Int32 newIndex = i + 1;
                // newIndex is copied per iteration so each lambda captures its own 1-based channel
                // number, 1 to 5, rather than the loop variable.
                queuedActions.Add(() => SetChannelParameters(newIndex, sceneNumber, node));
                // Each command entry is followed by a read-back, so the table ends up with one row
                // per channel, five in all, once the queue has run.
                queuedActions.Add(() => RetrievePresetChannelSettings(node));
            }

            this.QueueActions(queuedActions, thisFeatKey, ReadWriteStatus.Read, node);
        }
    }

    /// <summary>
    /// Set the values in the preset scene.
    /// </summary>
    /// <param name="sceneData">The wrapped values to write to the device</param>
    internal void QueueSceneDataWrites(List<ActiLumeWiredSceneData> sceneData, Int32 sceneNumber, NetworkNode node)
    {
        List<Action> queuedActions;

        if (sceneData == null)
        {
            throw new ArgumentNullException(Strings.Script_SceneDataIsNull);
        }
        else if (sceneData.Count != NUMBER_OF_CHANNELS)
        {
            throw new ArgumentException(String.Format(Strings.ResourceText38, NUMBER_OF_CHANNELS));
        }
        else if (sceneData.Any(d => d.DimBehavior < 0 || d.DimBehavior > 2))
        {
            throw new ArgumentException(String.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, Strings.FeatureSet_DimBehaviorValueName, Strings.FeatureSet_DimBehaviorValueRange));
        }
        else if (sceneData.Any(d => d.Level < 0 || d.Level > ResourceLoader.GetInt(21)))
        {
            throw new ArgumentException(String.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, Strings.FeatureSet_LevelValueName, Strings.FeatureSet_LevelValueRange));
        }

        // Clear the databases
        // We want to update all the values in the scene so clear the table
        // Create the list that will be used to write the command entries
        // Write all of the channel settings for all of the fixtures in the scene

        {
            String thisFeatKey;

            thisFeatKey = FeatureSet.ActiLumeWiredScene.Values;

            // The table is cleared so that stale rows from an earlier read are not mixed with this
            // scene.
            this.FeatureData[thisFeatKey].Clear();

            queuedActions = new List<Action>();

            // With full functionality all five channels are sent; otherwise the count comes from a
            // resource value, and sceneData always has five entries, so only the first entries are
            // used.
            for (Int32 i = 0, channelCount = _fullFunctionality ? NUMBER_OF_CHANNELS : ResourceLoader.GetInt(8); i < channelCount; i++)
            {
                Int32 newIndex = i + 1;
                var thisSceneData = sceneData[i];
                queuedActions.Add(() => SetChannelParameters(newIndex, sceneNumber, node));
                // thisSceneData is captured per iteration so each queued write uses its own
                // channel's values.
                queuedActions.Add(() => SetChannelParameters(thisSceneData, newIndex, sceneNumber, node));
            }

            this.QueueActions(queuedActions, thisFeatKey, ReadWriteStatus.Write, node);
        }
    }

    /// <summary>
    /// Sends the command that recalls the scene on the board.
    /// </summary>
    internal void QueueSceneRecall(Int32 sceneNumber, NetworkNode node)
    {
        String thisFeatKey;
        const Int32 LOADING_RANGE = 2;

        thisFeatKey = FeatureSet.ActiLumeWiredScene.Values;

        {
            Byte[] parameters;
            {
                parameters = new Byte[2];
                // The scene number is truncated to one byte, so values above 255 wrap.
                parameters[0] = (Byte)sceneNumber;
                // The recall command sends two bytes, the scene number and a fixed loading range
                // of 2, with no channel byte.
                parameters[1] = LOADING_RANGE;
            }
            this.QueueAction(() => this.WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, PRESET_CHANNEL_SETTINGS_CMD, parameters, node, true), thisFeatKey, ReadWriteStatus.Read, node);
        }
    }

    /// <summary>
    /// Grouped the parameters into a data row and added them to the data table.
    /// </summary>
    /// <param name="actiLumeWiredSceneData">the scene channel parameters</param>
    private void AddDataRow(ActiLumeWiredSceneData actiLumeWiredSceneData)
    {
        // Column order must match the constructor: dim behaviour first, then level.
        this.FeatureData[FeatureSet.ActiLumeWiredScene.Values].Rows.Add(actiLumeWiredSceneData.DimBehavior, actiLumeWiredSceneData.Level);
    }

    private void RetrievePresetChannelSettings(NetworkNode node)
    {
        this.ReadMemoryBank(PRESET_CHANNEL_SETTINGS_MB, (Byte)ResourceLoader.GetInt(8), 1, this.ProcessPresetChannelSettings, node);
        
    }

    /// <summary>
    /// Writes the dim level of one channel and sends the command entry for it.
    /// </summary>
    /// <param name="actiLumeWiredSceneData">the values to write to the device.</param>
    private void SetChannelParameters(ActiLumeWiredSceneData actiLumeWiredSceneData, Int32 group, Int32 sceneNumber, NetworkNode node)
    {
        Byte dimLevel;

        // Auto and ignore are written as the marker bytes 0xFE and 0xFF, and the level is
        // discarded; only manual mode writes the level byte itself.
        if (actiLumeWiredSceneData.DimBehavior == VM_DIM_BEHAVIOR_AUTO)
        {
            dimLevel = MB_DIM_BEHAVIOR_AUTO;
        }
        else if (actiLumeWiredSceneData.DimBehavior == VM_DIM_BEHAVIOR_IGNORE)
        {
            dimLevel = MB_DIM_BEHAVIOR_IGNORE;
        }
        else
        {
            // This cast keeps only the low byte of Level; the range check in QueueSceneDataWrites
            // is the only place that bounds it.
            dimLevel = (Byte)actiLumeWiredSceneData.Level;
        }

        // The bank is unlocked just for this one-byte write and command entry, and locked again
        // after the command entry is sent.
        this.UnlockMemoryBank(ActiLumeWiredSceneFeature.PRESET_CHANNEL_SETTINGS_MB, node);

        this.WriteMemoryBank(ActiLumeWiredSceneFeature.PRESET_CHANNEL_SETTINGS_MB, (Byte)ResourceLoader.GetInt(8), new Byte[] { dimLevel }, node);

        // Configure the Command Entry
        Byte[] parameters;
        {
            parameters = new Byte[3];
            parameters[0] = (Byte)group;
            parameters[1] = (Byte)sceneNumber;
            // The third byte is 1 here, while the command-only overload leaves it at 0; this is
            // the only difference between the two command entries sent per channel.
            parameters[2] = 1;
        }

        this.WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, PRESET_CHANNEL_SETTINGS_CMD, parameters, node, true);

        this.LockMemoryBank(ActiLumeWiredSceneFeature.PRESET_CHANNEL_SETTINGS_MB, node);
    }

    #endregion

    #region Communication Manager Callbacks

    private void ProcessPresetChannelSettings(CommunicationMessage message)
    {
        // Only replies for the channel-settings address produce a row; a reply for any other
        // address is dropped and the read buffer is left untouched.
        if (message.Addr != ResourceLoader.GetInt(8))
        {
            return;
        }

        // Store the new data
        switch (message.Data[0])
        {
            // A stored byte of 0xFE or 0xFF is a behaviour marker, not a level, so the level is
            // reported as 0; any other byte is taken as a manual level.
            case MB_DIM_BEHAVIOR_AUTO:
                {
                    _valuesReadBuffer.DimBehavior = VM_DIM_BEHAVIOR_AUTO;
                    _valuesReadBuffer.Level = 0;
                    break;
                }

            case MB_DIM_BEHAVIOR_IGNORE:
                {
                    _valuesReadBuffer.DimBehavior = VM_DIM_BEHAVIOR_IGNORE;
                    _valuesReadBuffer.Level = 0;
                    break;
                }

            default:
                {
                    _valuesReadBuffer.DimBehavior = VM_DIM_BEHAVIOR_MANUAL;
                    _valuesReadBuffer.Level = message.Data[0];
                    break;
                }
        }

        // Add the data to the data table
        // Clear the read buffer for the next data
        this.AddDataRow(_valuesReadBuffer);

        // A fresh buffer is needed because the row takes its values at this point and the next
        // reply must not start from the previous channel's values.
        _valuesReadBuffer = new ActiLumeWiredSceneData();

    }


    #endregion

    /// <summary>
    /// Sends the command entry for a channel on a specific scene.
    /// </summary>
    /// <param name="channel">Channel being updated</param>
    /// <param name="sceneNumber">Number of the scene</param>
    private void SetChannelParameters(int channel, Int32 sceneNumber, NetworkNode node)
    {
        Byte[] parameters;
        {
            parameters = new Byte[3];
            // The third parameter byte stays 0 because new arrays are zero-filled.
            parameters[0] = (Byte)channel;
            parameters[1] = (Byte)sceneNumber;
        }

        this.WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, PRESET_CHANNEL_SETTINGS_CMD, parameters, node, true);
    }
}
