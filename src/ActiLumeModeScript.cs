/*
 * Reads and writes per-mode settings of a lighting device through its memory banks and records the
 * results in four DataTables kept in FeatureData. Each operation first sends a selection command
 * to the command entry bank for a mode, and for group settings also a channel. It then reads the
 * matching bank bytes, or unlocks the bank, writes the packed bytes, sends the same command again
 * to commit and locks the bank. Read replies reach the Process methods, which unpack bit fields
 * into buffer objects or integer lists and append rows to the tables. The fullFunctionality flag
 * decides which values are validated, which bytes are written and how many channels a group write
 * covers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommLayer;
using CommLayerInterface;
using FeatureActiLume;
using FeatureActiLume.Scripts;
using FeatureGenerics;
using FeatureGenerics.Scripts;
using NetworkLayout;
using static Utility.FeatureSet;

internal class ActiLumeModeScript : FeatureScript
{
    #region Private Fields

    /// <summary>
    /// Number of linking values WriteModeBasedLinking requires. They fill the four bytes of the
    /// mode-based linking bank at two bits each.
    /// </summary>
    private const int NUMBER_OF_MODES = 16;

    /// <summary>
    /// Channel count used by channel reads and by group validation. A group write on a limited
    /// device uses only the first four channels.
    /// </summary>
    private const int NUMBER_OF_CHANNELS = 5;

    /// <summary>
    /// Bank holding the selected mode's general settings, one byte at each address below.
    /// </summary>
    private const ushort APPLICATION_MODE_SETTINGS_MB = 0x640C;
    private const byte DELAY_TIME = 0x04;
    private const byte PROLONG_TIME = 0x05;
    private const byte GRACE = 0x06;
    private const byte DIM_LEVEL = 0x07;
    private const byte MAN_OVERRIDE_BEHAVIOUR = 0x08;

    /// <summary>
    /// Bank holding the settings of the currently selected channel of the selected mode, a basic
    /// byte and an extended byte.
    /// </summary>
    private const ushort APPLICATION_MODE_CHANNEL_SETTINGS_MB = 0x640D;
    private const byte BASIC_CONTROL_CONFIGURATION = 0x04;
    private const byte EXTENDED_CONTROL_CONFIGURATION = 0x05;

    private const ushort MODE_BASED_LINKING_MB = 0x640E;
    private const byte MODE_BASED_LINKING_ADDR = 0x04;

    private const ushort GROUP_BASED_LINKING_MB = 0x640F;
    private const byte GROUP_BASED_LINKING_ADDR = 0x04;

    /// <summary>
    /// Bank that takes the commands below. Each command is paired with one of the banks above and
    /// is sent both to select a mode or channel and to commit a write.
    /// </summary>
    private const ushort CONTROLS_COMMAND_ENTRY_MB = 0x6402;
    private const byte APPLICATION_MODE_SETTINGS_CMD = 0x70;
    private const byte APPLICATION_MODE_CHANNEL_SETTINGS_CMD = 0x71;
    private const byte APPLICATION_MODE_MODEBASED_LINKING_CMD = 0x72;
    private const byte APPLICATION_MODE_GROUPBASED_LINKING_CMD = 0x73;

    /// <summary>
    /// Set once in the constructor. It decides range checks, which general bytes are written, how
    /// many channels are written and where bit 3 of the extended channel byte comes from.
    /// </summary>
    private readonly bool _fullFunctionality;
    /// <summary>
    /// Filled one field at a time by successive read replies. It is replaced only by
    /// QueueModeReads.
    /// </summary>
    private ActiLumeModeGeneralData _generalDataReadBuffer;
    /// <summary>
    /// Collects the basic and extended bytes of one channel. It is replaced after each completed
    /// channel row and by QueueModeChannelReads.
    /// </summary>
    private ActiLumeModeGroupData _groupDataReadBuffer;
    // Daylight regulation activation read back from the device, written again
    // with the group settings when the functionality is limited
    private bool _activateDaylightRegulationBuffer;

    #endregion

    #region Main Body

    /// <summary>
    /// Builds the four result tables and registers them in FeatureData under the ActiLumeMode keys
    /// that the Queue, Write and Request methods clear and fill. No read or write happens here.
    /// </summary>
    internal ActiLumeModeScript(ICommunicationManager commManager, bool fullFunctionality)
        : base(commManager, null)
    {
        _fullFunctionality = fullFunctionality;

        var generalValuesTable = new DataTable(ActiLumeMode.GeneralValues);

        // Column order must match the argument order of RetrieveUpdatedGeneralSettings, because
        // rows are added positionally. LightStatusOnPowerUp receives the LightStatus field.
        generalValuesTable.Columns.Add(ActiLumeMode.HoldTimer, typeof(int));
        generalValuesTable.Columns.Add(ActiLumeMode.ProlongTimer, typeof(int));
        generalValuesTable.Columns.Add(ActiLumeMode.SmartTimer, typeof(int));
        generalValuesTable.Columns.Add(ActiLumeMode.GraceTimer, typeof(int));
        generalValuesTable.Columns.Add(ActiLumeMode.GraceFading, typeof(bool));
        generalValuesTable.Columns.Add(ActiLumeMode.ProlongTimeBackgroundLevel, typeof(int));
        generalValuesTable.Columns.Add(ActiLumeMode.LightStatusOnPowerUp, typeof(int));
        generalValuesTable.Columns.Add(ActiLumeMode.RetentionTime, typeof(int));

        // Column order must match RetrieveUpdatedGroupSettings. Each completed channel read adds
        // one row in channel order.
        var groupValuesTable = new DataTable();

        groupValuesTable.Columns.Add(ActiLumeMode.GroupOccupancyMode, typeof(int));
        groupValuesTable.Columns.Add(ActiLumeMode.GroupDaylightOverride, typeof(bool));
        groupValuesTable.Columns.Add(ActiLumeMode.GroupDaylightSwitching, typeof(bool));
        groupValuesTable.Columns.Add(ActiLumeMode.GroupDaylightRegulation, typeof(bool));
        groupValuesTable.Columns.Add(ActiLumeMode.GroupDaylightOffset, typeof(int));
        groupValuesTable.Columns.Add(ActiLumeMode.GroupActivateDaylightRegulation, typeof(bool));

        var modeBasedLinkingTable = new DataTable();
        // Both linking tables hold one integer per row, one row per two-bit linking value.
        modeBasedLinkingTable.Columns.Add(FeatureGenericStrings.Feature_ValueStr, typeof(int));

        var groupBasedLinkingTable = new DataTable();
        groupBasedLinkingTable.Columns.Add(FeatureGenericStrings.Feature_ValueStr, typeof(int));

        FeatureData.Add(ActiLumeMode.GeneralValues, generalValuesTable);
        FeatureData.Add(ActiLumeMode.GroupValues, groupValuesTable);
        FeatureData.Add(ActiLumeMode.ModeBasedLinking, modeBasedLinkingTable);
        FeatureData.Add(ActiLumeMode.GroupBasedLinking, groupBasedLinkingTable);
    }

    /// <summary>
    /// Lists the four settings and linking banks that this script reads and writes.
    /// </summary>
    public override List<ushort> UsedMemoryBanks()
    {
        return new List<ushort>
        {
            APPLICATION_MODE_SETTINGS_MB, APPLICATION_MODE_CHANNEL_SETTINGS_MB,
            MODE_BASED_LINKING_MB, GROUP_BASED_LINKING_MB
        };
    }

    #region Public Access

    /// <summary>
    /// Queues two actions: select the mode through the command entry bank, then read the five
    /// general bytes. The table is cleared and the buffer renewed first, so the table ends up with
    /// at most the one row built from this read.
    /// </summary>
    internal void QueueModeReads(int modeNumber, NetworkNode node)
    {
        FeatureData[ActiLumeMode.GeneralValues].Clear();
        _generalDataReadBuffer = new ActiLumeModeGeneralData();

        var actions = new List<Action>();

        actions.Add(() => WriteApplicationModeGeneralSettings(modeNumber, node));
        actions.Add(() => RetrieveGeneralSettingsFromMemoryBank(node));

        QueueActions(actions, ActiLumeMode.GeneralValues, ReadWriteStatus.ReadStarted, node);
    }

    /// <summary>
    /// Queues a select-then-read pair for each of channels 1 to 5. Each channel's extended byte
    /// reply completes one row, so a full run yields up to five rows in channel order.
    /// </summary>
    internal void QueueModeChannelReads(int modeNumber, NetworkNode node)
    {
        FeatureData[ActiLumeMode.GroupValues].Clear();
        _groupDataReadBuffer = new ActiLumeModeGroupData();

        var actions = new List<Action>();

        for (int channel = 0; channel < NUMBER_OF_CHANNELS; channel++)
        {
            // A C# for loop variable is shared by all closures created in the loop. This
            // per-iteration copy gives each queued lambda its own channel number, 1 to 5, instead
            // of the final loop value.
            int localChannel = channel + 1;

            actions.Add(() => WriteApplicationModeGroupSettings(localChannel, modeNumber, node));
            actions.Add(() => RetrieveGroupSettingsFromMemoryBank(node));
        }

        QueueActions(actions, ActiLumeMode.GroupValues, ReadWriteStatus.ReadStarted, node);
    }

    internal void QueueModeLinkingReads(int modeNumber, NetworkNode node)
    {
        // Cleared here and filled by ProcessActiLumeModeBasedLinkingSettings when the four-byte
        // read reply arrives.
        FeatureData[ActiLumeMode.ModeBasedLinking].Clear();
        var actions = new List<Action>
        {
            () => WriteApplicationModeModeBasedLinking(modeNumber, node),
            () => RetrieveModeBasedLinkingSettingsFromMemoryBank(node)
        };

        QueueActions(actions, ActiLumeMode.ModeBasedLinking, ReadWriteStatus.ReadStarted, node);
    }

    internal void QueueGroupLinkingReads(int modeNumber, NetworkNode node)
    {
        // Cleared here and filled with two rows by ProcessActiLumeGroupBasedLinkingSettings once
        // the one-byte read reply arrives.
        FeatureData[ActiLumeMode.GroupBasedLinking].Clear();
        var actions = new List<Action>
        {
            () => WriteApplicationModeGroupBasedLinking(modeNumber, node),
            () => RetrieveGroupBasedLinkingSettingsFromMemoryBank(node)
        };

        QueueActions(actions, ActiLumeMode.GroupBasedLinking, ReadWriteStatus.ReadStarted, node);
    }

    /// <summary>
    /// Validates every value before touching the table or the queue, so a rejected input leaves the
    /// current table contents and the device untouched. It then queues mode selection followed by
    /// the bank write and commit.
    /// </summary>
    internal void WriteModeGeneralData(ActiLumeModeGeneralData generalData, int modeNumber, NetworkNode node)
    {
        if (generalData == null)
        {
            throw new ArgumentNullException(FeatureGenericStrings.Script_FeatureValuesNull);
        }

        // The hold timer occupies bits 0 to 2 of the delay byte, so 0..7 is the full field.
        FeatureActiLumeUtility.ValidateValueIsWithinRange(StringDecoder.ahw(28488), generalData.HoldTimer, 0, 7);

        // The background level goes into bits 1 to 3 of the dim level byte, so 0..7 is the full
        // field.
        FeatureActiLumeUtility.ValidateValueIsWithinRange(StringDecoder.ahw(28417), generalData.ProlongTimeBackgroundLevel, 0, 7);

        // The smart timer has only two bits (3 and 4) in the delay byte, hence 0..3.
        FeatureActiLumeUtility.ValidateValueIsWithinRange(StringDecoder.ahw(28515), generalData.SmartTimer, 0, 3);

        // These two values are only written on full-functionality devices, so a limited device
        // accepts any value for them.
        if (_fullFunctionality)
        {
            FeatureActiLumeUtility.ValidateValueIsWithinRange(StringDecoder.ahw(28438), generalData.GraceTimer, 0, 7);

            FeatureActiLumeUtility.ValidateValueIsWithinRange(StringDecoder.ahw(28456), generalData.RetentionTime, 0, 7);
        }

        // The prolong timer is accepted in 0..6 or as exactly the single value given by the
        // resource. Any other value throws before anything is queued.
        if ((generalData.ProlongTimer < 0) ||
            ((generalData.ProlongTimer > 6) && (generalData.ProlongTimer < ResourceLoader.GetInt(20))) ||
            (generalData.ProlongTimer > ResourceLoader.GetInt(20)))
        {
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange,
                StringDecoder.ahw(28542), FeatureGenericStrings.Undefined));
        }

        // The general table is cleared but not refilled by the write. A later QueueModeReads is
        // needed to show the stored values.
        FeatureData[ActiLumeMode.GeneralValues].Clear();

        var actions = new List<Action>
        {
            () => WriteApplicationModeGeneralSettings(modeNumber, node),
            () => WriteGeneralSettingsToMemoryBank(generalData, modeNumber, node)
        };

        QueueActions(actions, ActiLumeMode.GeneralValues, ReadWriteStatus.WriteStarted, node);
    }

    #region Daylight regulation unsupported workaround

    /// <summary>
    /// Validation runs on all five entries even for a limited device, although only the first four
    /// are written there. For each written channel the queue holds a channel select, on a limited
    /// device a read of the extended byte, and then the write and commit.
    /// </summary>
    internal void WriteModeGroupData(List<ActiLumeModeGroupData> groupData, int modeNumber, NetworkNode node)
    {
        ValidateGroupDataForSetCommand(groupData);

        FeatureData[ActiLumeMode.GroupValues].Clear();

        var actions = new List<Action>();

        for (int i = 0; i < NUMBER_OF_CHANNELS; i++)
        {
            // Limited devices only use the first four channels
            if ((i > 3) && !_fullFunctionality)
            {
                continue;
            }

            // Fresh locals per iteration so that the queued lambdas keep this iteration's channel
            // and data.
            int channel = i + 1;
            ActiLumeModeGroupData thisGroupData = groupData[i];

            actions.Add(() => WriteApplicationModeGroupSettings(channel, modeNumber, node));

            if (!_fullFunctionality)
            {
                // Queued after the channel select and before the write, which takes bit 3 of the
                // extended byte from the value this read buffers.
                actions.Add(() => RetrieveDaylightRegulationFromMemoryBank(node));
            }

            actions.Add(() => WriteActiLumeModeGroupSettingsToMemoryBank(thisGroupData, channel, modeNumber, node));
        }

        QueueActions(actions, ActiLumeMode.GroupValues, ReadWriteStatus.WriteStarted, node);
    }

    #endregion

    /// <summary>
    /// Requires exactly sixteen values, each 0..2, one per mode. Any failure throws before the
    /// table is cleared or anything is queued.
    /// </summary>
    internal void WriteModeBasedLinking(List<int> modeBasedLinkingData, int modeNumber, NetworkNode node)
    {
        if (modeBasedLinkingData == null)
        {
            throw new ArgumentNullException(StringDecoder.ahw(26008));
        }

        if (modeBasedLinkingData.Count != NUMBER_OF_MODES)
        {
            throw new ArgumentException(string.Format(FeatureActiLume.Strings.ResourceText26, NUMBER_OF_MODES));
        }

        // Each value must fit the two-bit field it is packed into. The value 3 is also rejected.
        if (modeBasedLinkingData.Any(d => ((d > 2) || (d < 0))))
        {
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange,
                StringDecoder.ahw(26037), FeatureGenericStrings.Undefined));
        }

        FeatureData[ActiLumeMode.ModeBasedLinking].Clear();

        var actions = new List<Action>
        {
            () => WriteApplicationModeModeBasedLinking(modeNumber, node),
            () => WriteModeBasedLinkingSettings(modeBasedLinkingData, modeNumber, node)
        };

        QueueActions(actions, ActiLumeMode.ModeBasedLinking, ReadWriteStatus.WriteStarted, node);
    }

    /// <summary>
    /// Requires exactly two values, each 0..2, packed into bits 0 to 3 of one byte. Invalid input
    /// throws before anything is cleared or queued.
    /// </summary>
    internal void WriteGroupBasedLinking(List<int> groupBasedLinkingData, int modeNumber, NetworkNode node)
    {
        if (groupBasedLinkingData == null)
        {
            throw new ArgumentNullException(StringDecoder.ahw(26026));
        }

        if (groupBasedLinkingData.Count != 2)
        {
            throw new ArgumentException(FeatureActiLume.Strings.ResourceText19);
        }

        if (groupBasedLinkingData.Any(d => ((d > 2) || (d < 0))))
        {
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange,
                StringDecoder.ahw(25924), FeatureGenericStrings.Undefined));
        }

        FeatureData[ActiLumeMode.GroupBasedLinking].Clear();

        var actions = new List<Action>
        {
            () => WriteApplicationModeGroupBasedLinking(modeNumber, node),
            () => WriteGroupBasedLinkingSettings(groupBasedLinkingData, modeNumber, node)
        };

        QueueActions(actions, ActiLumeMode.GroupBasedLinking, ReadWriteStatus.WriteStarted, node);
    }

    /// <summary>
    /// Sends a single command for the mode with 2 in its last parameter byte and reports the
    /// ResetStarted status. No bank is read and the table is not changed.
    /// </summary>
    internal void RequestGeneralModeSettings(int modeNumber, NetworkNode node)
    {
        byte[] parameters = new byte[2];
        // Convert.ToByte throws OverflowException for a mode number outside 0..255. The same holds
        // in every method that builds command parameters.
        parameters[0] = Convert.ToByte(modeNumber);
        parameters[1] = 2;

        QueueAction(() => WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_SETTINGS_CMD, parameters, node, true),
            ActiLumeMode.GeneralValues, ReadWriteStatus.ResetStarted, node);
    }

    /// <summary>
    /// Same as RequestGeneralModeSettings but with the channel settings command. Its two-byte
    /// parameter carries no channel number, unlike the three-byte selection and commit parameters.
    /// </summary>
    internal void RequestGroupModeSettings(int modeNumber, NetworkNode node)
    {
        byte[] parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);
        parameters[1] = 2;

        QueueAction(() => WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_CHANNEL_SETTINGS_CMD, parameters, node, true),
            ActiLumeMode.GroupValues, ReadWriteStatus.ResetStarted, node);
    }

    internal void RequestModeBasedLinking(int modeNumber, NetworkNode node)
    {
        byte[] parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);
        parameters[1] = 2;

        QueueAction(() => WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_MODEBASED_LINKING_CMD, parameters, node, true),
            ActiLumeMode.ModeBasedLinking, ReadWriteStatus.ResetStarted, node);
    }

    internal void RequestGroupBasedLinking(int modeNumber, NetworkNode node)
    {
        byte[] parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);
        parameters[1] = 2;

        QueueAction(() => WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_GROUPBASED_LINKING_CMD, parameters, node, true),
            ActiLumeMode.GroupBasedLinking, ReadWriteStatus.ResetStarted, node);
    }

    #endregion

    #region Event Handling

    /// <summary>
    /// Callback for the single-byte read queued by WriteModeGroupData on limited devices. Replies
    /// from other addresses are ignored.
    /// </summary>
    protected void OnDaylightRegulationMessage(CommunicationMessage message)
    {
        if (message.Addr == EXTENDED_CONTROL_CONFIGURATION)
        {
            // Bit 3 of the extended control byte is buffered here so that a limited device's write
            // can send the same bit back instead of the caller's ActivateDaylightRegulation value.
            _activateDaylightRegulationBuffer = (((message.Data[0] & 0x08) >> 3) == 0x01);
        }
    }

    #endregion

    #endregion

    #region Private Methods

    #region Querying

    /// <summary>
    /// Reads only the extended byte of the selected channel. Its reply goes to
    /// OnDaylightRegulationMessage rather than to the group row processing, so no table row is
    /// added.
    /// </summary>
    private void RetrieveDaylightRegulationFromMemoryBank(NetworkNode node)
    {
        ReadMemoryBank(APPLICATION_MODE_CHANNEL_SETTINGS_MB, EXTENDED_CONTROL_CONFIGURATION, 1,
            OnDaylightRegulationMessage, node);
    }

    /// <summary>
    /// Appends one row whose value order matches the general table's columns. It is called once,
    /// when the last of the five general bytes has been processed.
    /// </summary>
    private void RetrieveUpdatedGeneralSettings(ActiLumeModeGeneralData actiLumeModeGeneralData)
    {
        var rows = FeatureData[ActiLumeMode.GeneralValues].Rows;

        rows.Add(
            actiLumeModeGeneralData.HoldTimer,
            actiLumeModeGeneralData.ProlongTimer,
            actiLumeModeGeneralData.SmartTimer,
            actiLumeModeGeneralData.GraceTimer,
            actiLumeModeGeneralData.GraceFading,
            actiLumeModeGeneralData.ProlongTimeBackgroundLevel,
            actiLumeModeGeneralData.LightStatus,
            actiLumeModeGeneralData.RetentionTime);
    }

    /// <summary>
    /// Appends one channel row. The argument order matches the group table's columns.
    /// </summary>
    private void RetrieveUpdatedGroupSettings(ActiLumeModeGroupData actiLumeModeGroupData)
    {
        var rows = FeatureData[ActiLumeMode.GroupValues].Rows;

        rows.Add(
            actiLumeModeGroupData.OccupancyMode,
            actiLumeModeGroupData.DaylightOverride,
            actiLumeModeGroupData.DaylightSwitching,
            actiLumeModeGroupData.DaylightRegulation,
            actiLumeModeGroupData.DaylightOffset,
            actiLumeModeGroupData.ActivateDaylightRegulation);
    }

    /// <summary>
    /// Adds one row per value, so a four-byte reply yields sixteen rows in mode order.
    /// </summary>
    private void RetrieveUpdatedModeBasedLinking(IEnumerable<int> modeBasedLinkingData)
    {
        foreach (var d in modeBasedLinkingData)
        {
            int value = d;
            var rows = FeatureData[ActiLumeMode.ModeBasedLinking].Rows;

            rows.Add(value);
        }
    }

    private void RetrieveUpdatedGroupBasedLinking(IEnumerable<int> groupBasedLinkingData)
    {
        foreach (var d in groupBasedLinkingData)
        {
            int value = d;
            var rows = FeatureData[ActiLumeMode.GroupBasedLinking].Rows;

            rows.Add(value);
        }
    }

    /// <summary>
    /// Five single-byte reads share one callback, which switches on the reply address. The row is
    /// only built when the MAN_OVERRIDE_BEHAVIOUR reply arrives, so the other four replies must
    /// have filled the buffer by then.
    /// </summary>
    private void RetrieveGeneralSettingsFromMemoryBank(NetworkNode node)
    {
        ReadMemoryBank(APPLICATION_MODE_SETTINGS_MB, DELAY_TIME, 1, ProcessActiLumeModeGeneralSettings, node);
        ReadMemoryBank(APPLICATION_MODE_SETTINGS_MB, PROLONG_TIME, 1, ProcessActiLumeModeGeneralSettings, node);
        ReadMemoryBank(APPLICATION_MODE_SETTINGS_MB, GRACE, 1, ProcessActiLumeModeGeneralSettings, node);
        ReadMemoryBank(APPLICATION_MODE_SETTINGS_MB, DIM_LEVEL, 1, ProcessActiLumeModeGeneralSettings, node);
        ReadMemoryBank(APPLICATION_MODE_SETTINGS_MB, MAN_OVERRIDE_BEHAVIOUR, 1, ProcessActiLumeModeGeneralSettings, node);
    }

    /// <summary>
    /// The basic byte only fills the buffer. The extended byte reply completes the channel's row
    /// and resets the buffer, so this read order keeps each row's halves together.
    /// </summary>
    private void RetrieveGroupSettingsFromMemoryBank(NetworkNode node)
    {
        ReadMemoryBank(APPLICATION_MODE_CHANNEL_SETTINGS_MB, BASIC_CONTROL_CONFIGURATION, 1,
            ProcessActiLumeModeGroupSettings, node);

        ReadMemoryBank(APPLICATION_MODE_CHANNEL_SETTINGS_MB, EXTENDED_CONTROL_CONFIGURATION, 1,
            ProcessActiLumeModeGroupSettings, node);
    }

    private void RetrieveModeBasedLinkingSettingsFromMemoryBank(NetworkNode node)
    {
        // One read of four bytes, which the callback unpacks into sixteen two-bit values.
        ReadMemoryBank(MODE_BASED_LINKING_MB, MODE_BASED_LINKING_ADDR, 4,
            ProcessActiLumeModeBasedLinkingSettings, node);
    }

    private void RetrieveGroupBasedLinkingSettingsFromMemoryBank(NetworkNode node)
    {
        ReadMemoryBank(GROUP_BASED_LINKING_MB, GROUP_BASED_LINKING_ADDR, 1,
            ProcessActiLumeGroupBasedLinkingSettings, node);
    }

    #endregion

    #region Writing

    /// <summary>
    /// Packs the validated values into the bank layout, then writes inside an unlock and lock pair.
    /// The commit command is sent while the bank is still unlocked.
    /// </summary>
    private void WriteGeneralSettingsToMemoryBank(ActiLumeModeGeneralData generalData, int modeNumber, NetworkNode node)
    {
        // The smart timer (0..3) goes in bits 3 and 4 and the hold timer (0..7) in bits 0 to 2. For
        // example, smart timer 2 and hold timer 5 give 0x15.
        byte delayTimeSettings = (byte)((generalData.SmartTimer << 3) | generalData.HoldTimer);

        // The background level (0..7) goes in bits 1 to 3 and the light status in bit 0. For
        // example, background level 3 and light status 1 give 0x07.
        byte dimLevelSettings = (byte)((generalData.ProlongTimeBackgroundLevel << 1) | generalData.LightStatus);

        // Stays zero on a limited device, where the grace byte is not written.
        byte graceSettings = 0;

        if (_fullFunctionality)
        {
            byte graceFadingBit = (byte)(generalData.GraceFading ? 1 : 0);
            // The grace fading flag goes in bit 3 and the grace timer (0..7) in bits 0 to 2. For
            // example, grace fading with grace timer 4 gives 0x0C.
            graceSettings = (byte)((graceFadingBit << 3) | generalData.GraceTimer);
        }

        // Every write below happens between this unlock and the final lock.
        UnlockMemoryBank(APPLICATION_MODE_SETTINGS_MB, node);

        WriteMemoryBank(APPLICATION_MODE_SETTINGS_MB, DELAY_TIME,
            new[] { delayTimeSettings }, node);

        // The prolong timer is written as a raw byte, so it must fit in 0..255. The range check in
        // WriteModeGeneralData keeps it within that range unless the resource value is above 255.
        WriteMemoryBank(APPLICATION_MODE_SETTINGS_MB, PROLONG_TIME,
            new[] { (byte)generalData.ProlongTimer }, node);

        // Limited devices skip the grace and manual override bytes, which is why the grace timer
        // and the retention time are validated only with full functionality.
        if (_fullFunctionality)
        {
            WriteMemoryBank(APPLICATION_MODE_SETTINGS_MB, GRACE,
                new[] { graceSettings }, node);
        }

        WriteMemoryBank(APPLICATION_MODE_SETTINGS_MB, DIM_LEVEL,
            new[] { dimLevelSettings }, node);

        if (_fullFunctionality)
        {
            WriteMemoryBank(APPLICATION_MODE_SETTINGS_MB, MAN_OVERRIDE_BEHAVIOUR,
                new[] { (byte)generalData.RetentionTime }, node);
        }

        byte[] parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);
        // A last byte of 1 marks this command as the commit of the written bytes. The mode
        // selection sent earlier left it at 0.
        parameters[1] = 1;

        // Write all changes
        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_SETTINGS_CMD, parameters, node, true);

        // The bank is locked after the commit command, matching the unlock at the start.
        LockMemoryBank(APPLICATION_MODE_SETTINGS_MB, node);
    }

    /// <summary>
    /// Writes one channel's two bytes while that channel and mode are selected, then commits with a
    /// three-byte parameter of channel, mode and 1.
    /// </summary>
    private void WriteActiLumeModeGroupSettingsToMemoryBank(ActiLumeModeGroupData groupData, int group, int modeNumber,
        NetworkNode node)
    {
        byte daylightOffset = 0;

        // Channel 1 always gets a zero daylight offset, because its offset is not validated and
        // must not be written. Higher channels put the 3-bit offset in bits 2 to 4. For example,
        // offset 5 gives 0x14.
        if (group > 1)
        {
            daylightOffset = (byte)(groupData.DaylightOffset << 2);
        }

        // The occupancy mode sits in bits 0 and 1, which is why it is validated to 0..2.
        // Occupancy mode 2 with offset 5 gives 0x16.
        byte occupancyModeAndDaylightOffset = (byte)(groupData.OccupancyMode | daylightOffset);

        // Each flag becomes a 0 or 1 shifted into its own bit of the extended byte.
        byte daylightOverrideBit = (byte)(groupData.DaylightOverride ? 1 : 0);
        byte daylightSwitchingBit = (byte)((groupData.DaylightSwitching ? 1 : 0) << 1);
        byte daylightRegulationBit = (byte)((groupData.DaylightRegulation ? 1 : 0) << 2);
        // Bit 3 has two meanings. With full functionality it carries ActivateDaylightRegulation.
        // Otherwise it is copied from the value just read back from the device, so a write on a
        // limited device never changes that bit.
        byte activateDaylightRegulationBit = _fullFunctionality
            ? (byte)((groupData.ActivateDaylightRegulation ? 1 : 0) << 3)
            : (byte)((_activateDaylightRegulationBuffer ? 1 : 0) << 3);

        // Bits 0 to 3 are daylight override, switching, regulation and bit 3. For example, override
        // and regulation with bit 3 clear give 0x05.
        byte functionSettings = (byte)(daylightOverrideBit | daylightSwitchingBit | daylightRegulationBit | activateDaylightRegulationBit);

        UnlockMemoryBank(APPLICATION_MODE_CHANNEL_SETTINGS_MB, node);

        // The basic byte is written before the extended byte, both inside the same unlock and
        // lock.
        WriteMemoryBank(APPLICATION_MODE_CHANNEL_SETTINGS_MB, BASIC_CONTROL_CONFIGURATION,
            new[] { occupancyModeAndDaylightOffset }, node);
        WriteMemoryBank(APPLICATION_MODE_CHANNEL_SETTINGS_MB, EXTENDED_CONTROL_CONFIGURATION,
            new[] { functionSettings }, node);

        byte[] parameters = new byte[3];
        parameters[0] = Convert.ToByte(group);
        parameters[1] = Convert.ToByte(modeNumber);
        parameters[2] = 1;

        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_CHANNEL_SETTINGS_CMD, parameters, node, true);

        LockMemoryBank(APPLICATION_MODE_CHANNEL_SETTINGS_MB, node);
    }

    /// <summary>
    /// Packs sixteen two-bit values, four per byte, with the lowest index in the lowest bits. For
    /// example, values 1, 2, 0 and 1 at indexes 0 to 3 give 1 | 8 | 0 | 64 = 0x49 for the first
    /// byte.
    /// </summary>
    private void WriteModeBasedLinkingSettings(List<int> modeBasedLinkingData, Int32 modeNumber, NetworkNode node)
    {
        byte[] parameters;
        var bytes = new byte[4];

        // Each byte holds the linking of four modes, two bits each
        bytes[0] = (byte)(modeBasedLinkingData[0] | modeBasedLinkingData[1] << 2 |
                          modeBasedLinkingData[2] << 4 | modeBasedLinkingData[3] << 6);
        bytes[1] = (byte)(modeBasedLinkingData[4] | modeBasedLinkingData[5] << 2 |
                          modeBasedLinkingData[6] << 4 | modeBasedLinkingData[7] << 6);
        bytes[2] = (byte)(modeBasedLinkingData[8] | modeBasedLinkingData[9] << 2 |
                          modeBasedLinkingData[10] << 4 | modeBasedLinkingData[11] << 6);
        bytes[3] = (byte)(modeBasedLinkingData[12] | modeBasedLinkingData[13] << 2 |
                          modeBasedLinkingData[14] << 4 | modeBasedLinkingData[15] << 6);

        UnlockMemoryBank(MODE_BASED_LINKING_MB, node);
        // All four bytes go out in one write starting at MODE_BASED_LINKING_ADDR.
        WriteMemoryBank(MODE_BASED_LINKING_MB, MODE_BASED_LINKING_ADDR, bytes, node);

        parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);
        parameters[1] = 1;

        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_MODEBASED_LINKING_CMD, parameters, node, true);

        LockMemoryBank(MODE_BASED_LINKING_MB, node);
    }

    private void WriteGroupBasedLinkingSettings(List<int> groupBasedLinkingData, Int32 modeNumber, NetworkNode node)
    {
        byte[] parameters;
        // The first value goes in bits 0 and 1 and the second in bits 2 and 3. For example, values
        // 2 and 1 give 2 | 4 = 0x06.
        byte groupBasedLinking = (byte)(groupBasedLinkingData[0] | groupBasedLinkingData[1] << 2);

        UnlockMemoryBank(GROUP_BASED_LINKING_MB, node);

        WriteMemoryBank(GROUP_BASED_LINKING_MB, GROUP_BASED_LINKING_ADDR, new[] { groupBasedLinking }, node);

        parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);
        parameters[1] = 1;

        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_GROUPBASED_LINKING_CMD, parameters, node, true);

        LockMemoryBank(GROUP_BASED_LINKING_MB, node);
    }

    #endregion Writing

    #region Processing

    /// <summary>
    /// Unpacks whichever general byte the reply carries into the shared read buffer. The buffer
    /// must have been created by QueueModeReads before any reply arrives.
    /// </summary>
    private void ProcessActiLumeModeGeneralSettings(CommunicationMessage message)
    {
        switch (message.Addr)
        {
            case DELAY_TIME:
                byte delayTime = message.Data[0];
                _generalDataReadBuffer.HoldTimer = delayTime & 0x07;
                // The smart timer is read back from bits 3 and up and shifted down by 3, the
                // inverse of the packing used on write.
                _generalDataReadBuffer.SmartTimer = (delayTime & ResourceLoader.GetInt(34)) >> 3;
                break;
            case PROLONG_TIME:
                // The prolong timer and the retention time are stored as whole bytes without
                // masking.
                _generalDataReadBuffer.ProlongTimer = message.Data[0];
                break;
            case GRACE:
                byte grace = message.Data[0];
                _generalDataReadBuffer.GraceTimer = grace & 0x07;
                _generalDataReadBuffer.GraceFading = (((grace & 0x08) >> 3) == 0x01);
                break;
            case DIM_LEVEL:
                byte dimLevel = message.Data[0];
                _generalDataReadBuffer.LightStatus = dimLevel & 0x01;
                // The mask 0x0E and the shift by 1 undo the background level packing. The light
                // status is bit 0.
                _generalDataReadBuffer.ProlongTimeBackgroundLevel = ((dimLevel & 0x0E) >> 1);
                break;
            case MAN_OVERRIDE_BEHAVIOUR:
                // The manual override reply completes the row. The buffer is not replaced here, so
                // any later replies overwrite this same object until QueueModeReads creates a new
                // one.
                _generalDataReadBuffer.RetentionTime = message.Data[0];
                RetrieveUpdatedGeneralSettings(_generalDataReadBuffer);
                break;
            default:
                // Replies from addresses outside the five general bytes are ignored.
                return;
        }
    }

    /// <summary>
    /// Collects one channel's two bytes in the group buffer. The extended byte finishes the
    /// channel, so a reply carrying only the basic byte adds no row.
    /// </summary>
    private void ProcessActiLumeModeGroupSettings(CommunicationMessage message)
    {
        switch (message.Addr)
        {
            case BASIC_CONTROL_CONFIGURATION:
                byte occupancy = message.Data[0];
                // Bits 0 and 1 hold the occupancy mode. For example, 0x16 gives occupancy 2 and,
                // after masking and shifting, offset 5.
                _groupDataReadBuffer.OccupancyMode = occupancy & 0x03;
                // The daylight offset is shifted down by 2, the inverse of the shift by 2 used on
                // write.
                _groupDataReadBuffer.DaylightOffset = ((occupancy & ResourceLoader.GetInt(58)) >> 2);
                break;
            case EXTENDED_CONTROL_CONFIGURATION:
                byte functionalitySettings = message.Data[0];

                _groupDataReadBuffer.DaylightOverride = ((functionalitySettings & 0x01) == 0x01);
                _groupDataReadBuffer.DaylightSwitching = (((functionalitySettings & 0x02) >> 1) == 0x01);
                _groupDataReadBuffer.DaylightRegulation = (((functionalitySettings & 0x04) >> 2) == 0x01);
                _groupDataReadBuffer.ActivateDaylightRegulation = (((functionalitySettings & 0x08) >> 3) == 0x01);

                RetrieveUpdatedGroupSettings(_groupDataReadBuffer);
                // A fresh buffer keeps the next channel's values separate from the row just added.
                _groupDataReadBuffer = new ActiLumeModeGroupData();
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Unpacks four two-bit values from each reply byte, lowest bits first. The count follows the
    /// reply length, so four bytes give sixteen values. For example, 0x49 gives 1, 2, 0 and 1.
    /// </summary>
    private void ProcessActiLumeModeBasedLinkingSettings(CommunicationMessage message)
    {
        byte[] functionalitySettingArray = message.Data;

        List<int> modeBasedLinkingData = new List<int>();

        // Each byte holds the linking of four modes, two bits each
        for (int byteCounter = 0; byteCounter < functionalitySettingArray.Length; byteCounter++)
        {
            byte modeBasedLinkingInfo = functionalitySettingArray[byteCounter];

            modeBasedLinkingData.Add(modeBasedLinkingInfo & 0x03);
            modeBasedLinkingData.Add((modeBasedLinkingInfo & 0x0C) >> 2);
            modeBasedLinkingData.Add((modeBasedLinkingInfo & 0x30) >> 4);
            modeBasedLinkingData.Add((modeBasedLinkingInfo & 0xC0) >> 6);
        }

        RetrieveUpdatedModeBasedLinking(modeBasedLinkingData);
    }

    private void ProcessActiLumeGroupBasedLinkingSettings(CommunicationMessage message)
    {
        List<int> groupBasedLinkingData = new List<int>();

        // Only the first reply byte is used. Bits 4 to 7 are ignored.
        byte value = message.Data[0];

        groupBasedLinkingData.Add(value & 0x03);
        groupBasedLinkingData.Add((value & 0x0C) >> 2);

        RetrieveUpdatedGroupBasedLinking(groupBasedLinkingData);
    }

    #endregion Processing

    #region Common Methods

    /// <summary>
    /// Selects the mode before a general read or write. The second parameter byte stays 0 from
    /// array initialisation, which distinguishes it from the commit (1) and request (2) forms.
    /// </summary>
    private void WriteApplicationModeGeneralSettings(int modeNumber, NetworkNode node)
    {
        byte[] parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);

        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_SETTINGS_CMD, parameters, node, true);
    }

    /// <summary>
    /// Selects a channel and mode before a channel read or write. The third byte stays 0, unlike
    /// the commit that WriteActiLumeModeGroupSettingsToMemoryBank sends with 1.
    /// </summary>
    private void WriteApplicationModeGroupSettings(int channel, int modeNumber, NetworkNode node)
    {
        byte[] parameters = new byte[3];
        parameters[0] = Convert.ToByte(channel);
        parameters[1] = Convert.ToByte(modeNumber);

        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_CHANNEL_SETTINGS_CMD, parameters, node, true);
    }

    private void WriteApplicationModeModeBasedLinking(int modeNumber, NetworkNode node)
    {
        byte[] parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);

        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_MODEBASED_LINKING_CMD, parameters, node, true);
    }

    private void WriteApplicationModeGroupBasedLinking(int modeNumber, NetworkNode node)
    {
        byte[] parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);

        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_GROUPBASED_LINKING_CMD, parameters, node, true);
    }

    /// <summary>
    /// Throws on a null list, on a count other than five, and on the first entry whose occupancy
    /// mode or daylight offset is out of range. Entries are checked in channel order.
    /// </summary>
    private void ValidateGroupDataForSetCommand(List<ActiLumeModeGroupData> groupData)
    {
        if (groupData == null)
        {
            throw new ArgumentNullException(StringDecoder.ahw(25982));
        }

        if (groupData.Count != NUMBER_OF_CHANNELS)
        {
            throw new ArgumentException(string.Format(FeatureActiLume.Strings.ResourceText23, NUMBER_OF_CHANNELS));
        }

        for (int i = 0; i < NUMBER_OF_CHANNELS; i++)
        {
            int occupancyMode = groupData[i].OccupancyMode;

            // The occupancy mode fills bits 0 and 1 of the basic byte. Only 0, 1 and 2 are
            // accepted.
            if ((occupancyMode < 0) || (occupancyMode > 2))
            {
                throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange,
                    StringDecoder.ahw(28667), FeatureGenericStrings.Undefined));
            }

            // The first channel carries no daylight offset
            if ((i > 0) && ((groupData[i].DaylightOffset < 0) || (groupData[i].DaylightOffset > 7)))
            {
                throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange,
                    StringDecoder.ahw(28653), StringDecoder.ahw(25956)));
            }
        }
    }

    #endregion

    #endregion
}
