/*
 * Reads and writes the per-mode settings of a wired lighting control node through four settings
 * memory banks and a command entry bank, and exposes the results as four DataTables in
 * FeatureData. Each Queue method clears its table and hands a list of actions to the base class
 * queue. A get command for the mode, and for the channel where one applies, always comes first. It
 * is followed either by memory bank reads or by an update that unlocks the bank, writes the
 * fields, sends the command with a final parameter of 1 and locks the bank again. Read replies
 * land in shared buffers that the reply handlers fill field by field, adding rows once the last
 * field of a set arrives. The _fullFunctionality flag decides whether the grace and retention
 * fields are checked and written, and whether channels after the fourth are written.
 */
using CommLayer;
using CommLayerInterface;
using FeatureActiLume;
using FeatureActiLume.Scripts;
using FeatureGenerics;
using FeatureGenerics.Scripts;
using NetworkLayout;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Utility;

internal class ActiLumeWiredModeScript : FeatureScript
{
    /// <summary>
    /// Memory bank for the general mode settings. The byte constants that follow are addresses
    /// inside it, and the reply handler tells fields apart only by these addresses, so they must
    /// stay distinct.
    /// </summary>
    private const ushort CONTROLS_APPLICATION_MODE_SETTINGS_MB = 0x6440;
    private const byte HOLD_TIME = 4;
    private const byte SMART_TIME = 5;
    private const byte DWELL_TIME = 6;
    private const byte PROLONG_TIME = 7;
    private const byte POWER_UP = 9;
    private const byte BACKGROUND_LEVEL = 10;
    /// <summary>
    /// The calibrated setpoint is two bytes wide, so address 15 is taken as well and no other field
    /// can use it.
    /// </summary>
    private const byte TASK_LEVEL = 14;
    private const byte GRACE = 8;
    private const byte MAN_OVERRIDE_BEHAVIOUR = 13;
    private const byte DAYLIGHT_REG_CUTOFF = 19;

    /// <summary>
    /// Memory bank for per-channel settings. Its three field addresses, 4 to 6, are also the case
    /// labels of the channel reply handler.
    /// </summary>
    private const ushort CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB = 0x6441;
    private const byte BASIC_CONTROL_CONFIGURATION = 4;
    private const byte EXTENDED_CONTROL_CONFIGURATION = 5;
    private const byte LOCAL_OCCUPANCY_SWITCH_ON_LEVEL = 6;

    /// <summary>
    /// Linking bank that holds one byte at address 4, packing two 2-bit values.
    /// </summary>
    private const ushort GROUP_BASED_LINKING_MB = 0x6443;
    private const byte GROUP_BASED_LINKING_ADDR = 4;

    /// <summary>
    /// Linking bank that holds four bytes from address 4, packing sixteen 2-bit values.
    /// </summary>
    private const ushort MODE_BASED_LINKING_MB = 0x6442;
    private const byte MODE_BASED_LINKING_ADDR = 4;

    /// <summary>
    /// Every command is written to this bank. Its last parameter byte is 0 in the get commands, 1
    /// after an update and 2 in the standalone Queue...Command methods.
    /// </summary>
    private const ushort CONTROLS_COMMAND_ENTRY_MB = 0x643D;
    /// <summary>
    /// Each command code pairs with one settings bank: 112 with the general bank, 113 with the
    /// channel bank, 114 with mode-based linking and 115 with group-based linking.
    /// </summary>
    private const byte APPLICATION_MODE_SETTINGS_CMD = 112;
    private const byte APPLICATION_MODE_CHANNEL_SETTINGS_CMD = 113;
    private const byte APPLICATION_MODE_GROUPBASED_LINKING_CMD = 115;
    private const byte APPLICATION_MODE_MODEBASED_LINKING_CMD = 114;

    /// <summary>
    /// Set once in the constructor. Validation and the update writes check it, but the reads do
    /// not.
    /// </summary>
    private readonly bool _fullFunctionality;

    /// <summary>
    /// Collects the general settings for one mode across several memory bank replies. A row is
    /// added only after the reply for the daylight regulation cutoff arrives.
    /// </summary>
    private ActiLumeWiredModeGeneralData _generalDataReadBuffer;
    /// <summary>
    /// Per-channel buffer. It is replaced when a channel read is queued and again after each
    /// channel's switch-on level reply, so all replies for one channel must be handled before any
    /// reply for the next.
    /// </summary>
    private ActiLumeWiredModeGroupData _groupDataReadBuffer;

    /// <summary>
    /// Builds the four tables that callers see. The column order of the general and group tables
    /// must match the positional Rows.Add calls in AddGeneralDataRow and AddGroupDataRow, because
    /// values are matched to columns by position only.
    /// </summary>
    internal ActiLumeWiredModeScript(ICommunicationManager commManager, bool fullFunctionality) : base(commManager)
    {
        _fullFunctionality = fullFunctionality;

        var modeGeneralValues = new DataTable(FeatureSet.ActiLumeWiredMode.GeneralValues);
        modeGeneralValues.Columns.Add(FeatureSet.ActiLumeWiredMode.HoldTimer, typeof(int));

        modeGeneralValues.Columns.Add(FeatureSet.ActiLumeWiredMode.ProlongTimer, typeof(int));
        modeGeneralValues.Columns.Add(FeatureSet.ActiLumeWiredMode.SmartTimer, typeof(int));

        modeGeneralValues.Columns.Add(FeatureSet.ActiLumeWiredMode.LightStatusOnPowerUp, typeof(int));
        modeGeneralValues.Columns.Add(FeatureSet.ActiLumeWiredMode.BackgroundLevel, typeof(int));

        modeGeneralValues.Columns.Add(FeatureSet.ActiLumeWiredMode.DwellTime, typeof(int));
        modeGeneralValues.Columns.Add(FeatureSet.ActiLumeWiredMode.CalibratedSetpoint, typeof(int));

        // Typed as byte because the data field is used as a byte directly in the update write and
        // in the reply handler.
        modeGeneralValues.Columns.Add(FeatureSet.ActiLumeWiredMode.DaylightRegulationCutoff, typeof(byte));
        modeGeneralValues.Columns.Add(FeatureSet.ActiLumeWiredMode.GraceTimer, typeof(int));

        modeGeneralValues.Columns.Add(FeatureSet.ActiLumeWiredMode.GraceFading, typeof(bool));
        modeGeneralValues.Columns.Add(FeatureSet.ActiLumeWiredMode.RetentionTime, typeof(int));

        var groupValues = new DataTable();
        groupValues.Columns.Add(FeatureSet.ActiLumeWiredMode.GroupOccupancyMode, typeof(int));
        groupValues.Columns.Add(FeatureSet.ActiLumeWiredMode.GroupDaylightOverride, typeof(bool));
        groupValues.Columns.Add(FeatureSet.ActiLumeWiredMode.GroupDaylightSwitching, typeof(bool));
        groupValues.Columns.Add(FeatureSet.ActiLumeWiredMode.GroupDaylightRegulation, typeof(bool));
        groupValues.Columns.Add(FeatureSet.ActiLumeWiredMode.GroupDaylightOffset, typeof(int));
        groupValues.Columns.Add(FeatureSet.ActiLumeWiredMode.GroupLocalOccupancySwitchOnLevel, typeof(int));

        var groupBasedLinkingValues = new DataTable();
        // Both linking tables have a single column, and each row holds one 2-bit linking value. A
        // read gives two rows for group-based linking and sixteen for mode-based linking.
        groupBasedLinkingValues.Columns.Add(Utility.FeatureSet.ActiLumeWiredMode.GroupBasedLinkingGroup0, typeof(int));

        var modeBasedLinkingValues = new DataTable();
        modeBasedLinkingValues.Columns.Add(Utility.FeatureSet.ActiLumeWiredMode.ModeBasedLinkingGroup0, typeof(int));

        // The Queue methods later clear and fill these tables through the same keys.
        FeatureData.Add(FeatureSet.ActiLumeWiredMode.GeneralValues, modeGeneralValues);
        FeatureData.Add(FeatureSet.ActiLumeWiredMode.GroupValues, groupValues);
        FeatureData.Add(FeatureSet.ActiLumeWiredMode.GroupBasedLinking, groupBasedLinkingValues);
        FeatureData.Add(FeatureSet.ActiLumeWiredMode.ModeBasedLinking, modeBasedLinkingValues);
    }

    /// <summary>
    /// Lists only the four settings banks. The command entry bank is written to but is not part of
    /// this list.
    /// </summary>
    public override List<ushort> UsedMemoryBanks()
    {
        return new List<ushort>
        {
            CONTROLS_APPLICATION_MODE_SETTINGS_MB,
            CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB,
            GROUP_BASED_LINKING_MB,
            MODE_BASED_LINKING_MB
        };
    }

    /// <summary>
    /// Queues a get command for the mode, followed by one read per general field. The row appears
    /// only after the cutoff reply has been handled.
    /// </summary>
    internal void QueueModeSettingsRead(int modeNumber, NetworkNode node)
    {
        var actions = new List<Action>
        {
            () => WriteApplicationModeGeneralSettingsGetCommand(modeNumber, node),
            () => ReadCurrentApplicationModeGeneralSettings(node)
        };

        // The table is cleared and the buffer replaced when the read is queued, not when it runs.
        // Queuing a second read before the first runs therefore leaves both sets of replies
        // writing into the same new buffer.
        FeatureData[FeatureSet.ActiLumeWiredMode.GeneralValues].Clear();
        _generalDataReadBuffer = new ActiLumeWiredModeGeneralData();

        // Reads are queued with OtherPendingCommand, data writes with Pending and the standalone
        // commands with PendingCommand.
        QueueActions(actions, FeatureSet.ActiLumeWiredMode.GeneralValues, ReadWriteStatus.OtherPendingCommand, node);
    }

    /// <summary>
    /// Each channel gets its own get command followed by its own reads, numbered from 1. For 3
    /// channels the queue is get(1), read, get(2), read, get(3), read: six actions, giving three
    /// rows.
    /// </summary>
    internal void QueueChannelSettingsRead(int modeNumber, int numberOfChannels, NetworkNode node)
    {
        FeatureData[FeatureSet.ActiLumeWiredMode.GroupValues].Clear();
        _groupDataReadBuffer = new ActiLumeWiredModeGroupData();

        var actions = new List<Action>();

        for (var i = 0; i < numberOfChannels; i++)
        {
            // Copying the loop index into a fresh local gives each lambda its own channel value.
            // Capturing i directly would leave every action seeing numberOfChannels when it runs.
            var channel = i + 1;

            actions.Add(() => WriteApplicationModeChannelSettingsGetCommand(channel, modeNumber, node));
            actions.Add(() => ReadCurrentApplicationModeChannelSettings(node));
        }

        QueueActions(actions, FeatureSet.ActiLumeWiredMode.GroupValues, ReadWriteStatus.OtherPendingCommand, node);
    }

    /// <summary>
    /// No buffer is needed here, because the single four-byte reply is decoded into all sixteen
    /// rows at once.
    /// </summary>
    internal void QueueModeLinkingRead(int modeNumber, NetworkLayout.NetworkNode node)
    {
        FeatureData[FeatureSet.ActiLumeWiredMode.ModeBasedLinking].Clear();

        var actions = new List<Action>
        {
            () => WriteApplicationModeModeBasedLinkingSettingsGetCommand(modeNumber, node),
            () => ReadCurrentApplicationModeModeBasedLinkingSettings(node)
        };

        QueueActions(actions, FeatureSet.ActiLumeWiredMode.ModeBasedLinking, ReadWriteStatus.OtherPendingCommand, node);
    }

    /// <summary>
    /// A single one-byte read follows the get command, and its reply adds two rows.
    /// </summary>
    internal void QueueGroupLinkingRead(int modeNumber, NetworkNode node)
    {
        FeatureData[FeatureSet.ActiLumeWiredMode.GroupBasedLinking].Clear();

        var actions = new List<Action>
        {
            () => WriteApplicationModeGroupBasedLinkingSettingsGetCommand(modeNumber, node),
            () => ReadCurrentApplicationModeGroupBasedLinkingSettings(node)
        };

        QueueActions(actions, FeatureSet.ActiLumeWiredMode.GroupBasedLinking, ReadWriteStatus.OtherPendingCommand, node);
    }

    /// <summary>
    /// Every range check runs before the table is cleared or anything is queued, so input that
    /// fails a check leaves the current rows in place.
    /// </summary>
    internal void QueueGeneralDataWrite(ActiLumeWiredModeGeneralData generalData, int modeNumber, NetworkNode node)
    {
        if (generalData == null)
        {
            throw new ArgumentNullException(nameof(generalData));
        }

        // Each field has a lower bound of 0. The upper bounds come from ResourceLoader, except for
        // dwell time (15), light status (1), and grace and retention (7).
        FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(generalData.HoldTimer), generalData.HoldTimer,
            0, ResourceLoader.GetInt(22));

        FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(generalData.SmartTimer), generalData.SmartTimer,
            0, ResourceLoader.GetInt(22));

        FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(generalData.BackgroundLevel), generalData.BackgroundLevel,
            0, ResourceLoader.GetInt(21));

        FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(generalData.DwellTime), generalData.DwellTime,
            0, 15);

        FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(generalData.CalibratedSetpoint), generalData.CalibratedSetpoint,
            0, ResourceLoader.GetInt(19));

        FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(generalData.LightStatus), generalData.LightStatus,
            0, 1);

        FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(generalData.DaylightRegulationCutoff), generalData.DaylightRegulationCutoff,
            0, ResourceLoader.GetInt(24));

        // The grace timer and the retention time are only written with full functionality, so
        // they are only checked then.
        if (_fullFunctionality)
        {
            FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(generalData.GraceTimer), generalData.GraceTimer,
                0, 7);

            FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(generalData.RetentionTime), generalData.RetentionTime,
                0, 7);
        }

        // The prolong timer is valid from 0 up to ResourceLoader.GetInt(23), or exactly
        // ResourceLoader.GetInt(20). Values between those two, and values above GetInt(20), are
        // rejected.
        if (generalData.ProlongTimer < 0 ||
            (generalData.ProlongTimer > ResourceLoader.GetInt(23) && generalData.ProlongTimer < ResourceLoader.GetInt(20)) ||
            generalData.ProlongTimer > ResourceLoader.GetInt(20))
        {
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange,
                nameof(generalData.ProlongTimer), FeatureActiLumeUtility.PercentageValueCaption));
        }

        var group = FeatureSet.ActiLumeWiredMode.GeneralValues;

        // Previously read rows are discarded. The queued write adds no rows itself.
        FeatureData[group].Clear();

        // The get command for the mode runs before the update, which then writes the fields and
        // sends the same command code with a final parameter of 1.
        var actions = new List<Action>
        {
            () => WriteApplicationModeGeneralSettingsGetCommand(modeNumber, node),
            () => WriteApplicationModeGeneralSettingsUpdateCommand(generalData, modeNumber, node)
        };

        QueueActions(actions, group, ReadWriteStatus.Pending, node);
    }

    /// <summary>
    /// The groupData list must hold at least numberOfChannels entries, because validation indexes
    /// each of them. Every channel is validated even when only the first four are written.
    /// </summary>
    internal void QueueGroupDataWrite(List<ActiLumeWiredModeGroupData> groupData, int modeNumber, int numberOfChannels, NetworkNode node)
    {
        ValidateGroupData(groupData, numberOfChannels);

        FeatureData[FeatureSet.ActiLumeWiredMode.GroupValues].Clear();

        var actions = new List<Action>();
        for (var i = 0; i < numberOfChannels; i++)
        {
            // Indexes 0 to 3 are channels 1 to 4. For example, 6 channels without full
            // functionality queue 8 actions for channels 1 to 4, and 12 actions with full
            // functionality.
            if (i <= 3 || _fullFunctionality)
            {
                var channel = i + 1;
                // Channel and data are copied per iteration so that each queued lambda keeps its
                // own pair.
                var thisGroupData = groupData[i];

                actions.Add(() => WriteApplicationModeChannelSettingsGetCommand(channel, modeNumber, node));
                actions.Add(() => WriteApplicationModeChannelSettingsUpdateCommand(thisGroupData, channel, modeNumber, node));
            }
        }

        QueueActions(actions, FeatureSet.ActiLumeWiredMode.GroupValues, ReadWriteStatus.Pending, node);
    }

    internal void QueueGroupBasedLinkingWrite(List<int> groupBasedLinkingData, int modeNumber, NetworkNode node)
    {
        if (groupBasedLinkingData == null)
        {
            throw new ArgumentNullException(nameof(groupBasedLinkingData));
        }

        // Exactly two values are required, because the update packs entries 0 and 1 into one byte.
        if (groupBasedLinkingData.Count != 2)
        {
            throw new ArgumentException(Strings.ResourceText19);
        }

        // Each value must be between 0 and 2, so it fits the 2 bits it is given when packed.
        if (groupBasedLinkingData.Any(d => d < 0 || d > 2))
        {
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, nameof(groupBasedLinkingData), FeatureActiLumeUtility.GroupValueCaption));
        }

        var group = FeatureSet.ActiLumeWiredMode.GroupBasedLinking;

        FeatureData[group].Clear();

        var actions = new List<Action>
        {
            () => WriteApplicationModeGroupBasedLinkingSettingsGetCommand(modeNumber, node),
            () => WriteApplicationModeGroupBasedLinkingSettingsUpdateCommand(groupBasedLinkingData, modeNumber, node)
        };

        QueueActions(actions, group, ReadWriteStatus.Pending, node);
    }

    /// <summary>
    /// Each value must be between 0 and 2. The update reads entries 0 to 15, so the list must hold
    /// at least 16 values.
    /// </summary>
    internal void QueueModeBasedLinkingWrite(List<int> modeBasedLinkingData, int modeNumber, NetworkNode node)
    {
        if (modeBasedLinkingData == null)
        {
            throw new ArgumentNullException(nameof(modeBasedLinkingData));
        }

        if (modeBasedLinkingData.Any(d => d < 0 || d > 2))
        {
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, nameof(modeBasedLinkingData), FeatureActiLumeUtility.GroupValueCaption));
        }

        var group = FeatureSet.ActiLumeWiredMode.ModeBasedLinking;

        FeatureData[group].Clear();

        var actions = new List<Action>
        {
            () => WriteApplicationModeModeBasedLinkingSettingsGetCommand(modeNumber, node),
            () => WriteApplicationModeModeBasedLinkingSettingsUpdateCommand(modeBasedLinkingData, modeNumber, node)
        };

        QueueActions(actions, group, ReadWriteStatus.Pending, node);
    }

    /// <summary>
    /// Sends the settings command on its own with a final parameter of 2. Convert.ToByte runs here,
    /// at queue time, and throws OverflowException for a mode number outside 0 to 255.
    /// </summary>
    internal void QueueModeSettingsCommand(int modeNumber, NetworkNode node)
    {
        var parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);
        parameters[1] = 2;

        QueueAction(() => WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_SETTINGS_CMD, parameters, node, true),
            FeatureSet.ActiLumeWiredMode.GeneralValues, ReadWriteStatus.PendingCommand, node);
    }

    /// <summary>
    /// Same as QueueModeSettingsCommand, but for the channel command code and the group table. Only
    /// two parameters are sent, so no channel number is given.
    /// </summary>
    internal void QueueChannelSettingsCommand(int modeNumber, NetworkNode node)
    {
        var parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);
        parameters[1] = 2;

        QueueAction(() => WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_CHANNEL_SETTINGS_CMD, parameters, node, true),
            FeatureSet.ActiLumeWiredMode.GroupValues, ReadWriteStatus.PendingCommand, node);
    }

    /// <summary>
    /// Same pattern, using the mode-based linking command code and its table.
    /// </summary>
    internal void QueueModeLinkingCommand(int modeNumber, NetworkNode node)
    {
        var parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);
        parameters[1] = 2;

        QueueAction(() => WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_MODEBASED_LINKING_CMD, parameters, node, true),
            FeatureSet.ActiLumeWiredMode.ModeBasedLinking, ReadWriteStatus.PendingCommand, node);
    }

    /// <summary>
    /// Same pattern, using the group-based linking command code and its table.
    /// </summary>
    internal void QueueGroupLinkingCommand(int modeNumber, NetworkNode node)
    {
        var parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);
        parameters[1] = 2;

        QueueAction(() => WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_GROUPBASED_LINKING_CMD, parameters, node, true),
            FeatureSet.ActiLumeWiredMode.GroupBasedLinking, ReadWriteStatus.PendingCommand, node);
    }

    /// <summary>
    /// Throws on the first channel that fails a check, so later channels are not examined.
    /// </summary>
    private void ValidateGroupData(List<ActiLumeWiredModeGroupData> groupData, int numberOfChannels)
    {
        if (groupData == null)
        {
            throw new ArgumentNullException(nameof(groupData));
        }

        for (var i = 0; i < numberOfChannels; i++)
        {
            // Occupancy mode gets 2 bits in the basic byte, where 3 would fit, but only 0 to 2 are
            // accepted.
            if (groupData[i].OccupancyMode < 0 || groupData[i].OccupancyMode > 2)
            {
                throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, nameof(groupData),
                    FeatureActiLumeUtility.GroupValueCaption));
            }

            // The daylight offset is only checked from the second channel on, matching the update,
            // which writes offset bits only when the channel number is above 1.
            if (i + 1 > 1 && (groupData[i].DaylightOffset < 0 || groupData[i].DaylightOffset > 7))
            {
                throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, nameof(groupData),
                    FeatureActiLumeUtility.OffsetValueCaption));
            }

            // The switch-on level shares its upper bound, ResourceLoader.GetInt(21), with the
            // background level.
            if (groupData[i].SwitchOnLevel < 0 || groupData[i].SwitchOnLevel > ResourceLoader.GetInt(21))
            {
                throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, nameof(groupData),
                    FeatureActiLumeUtility.PercentageValueCaption));
            }
        }
    }

    #region Write

    /// <summary>
    /// Must run after the get command for the same mode. QueueGeneralDataWrite queues the two in
    /// that order.
    /// </summary>
    private void WriteApplicationModeGeneralSettingsUpdateCommand(ActiLumeWiredModeGeneralData generalData, int modeNumber, NetworkNode node)
    {
        byte graceSettings = 0;

        // The grace byte holds the grace timer in bits 0 to 2 and grace fading in bit 3. For
        // example, grace timer 5 with grace fading gives 8 | 5 = 0x0D.
        if (_fullFunctionality)
        {
            var graceFading = (byte)(generalData.GraceFading ? 1 : 0);
            graceSettings = (byte)((graceFading << 3) | generalData.GraceTimer);
        }

        // The bank is unlocked before the field writes and is locked again only after the command
        // entry has been written.
        UnlockMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, node);

        // Each field takes one byte, and the cast keeps only its low 8 bits.
        WriteMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, HOLD_TIME, new[] { (byte)generalData.HoldTimer }, node);
        WriteMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, SMART_TIME, new[] { (byte)generalData.SmartTimer }, node);
        WriteMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, DWELL_TIME, new[] { (byte)generalData.DwellTime }, node);
        WriteMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, PROLONG_TIME, new[] { (byte)generalData.ProlongTimer }, node);

        // Without full functionality the grace byte stays 0 and is not written at all, so the node
        // keeps whatever it already holds there.
        if (_fullFunctionality)
        {
            WriteMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, GRACE, new[] { graceSettings }, node);
        }

        WriteMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, POWER_UP, new[] { (byte)generalData.LightStatus }, node);
        WriteMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, BACKGROUND_LEVEL, new[] { (byte)generalData.BackgroundLevel }, node);

        if (_fullFunctionality)
        {
            WriteMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, MAN_OVERRIDE_BEHAVIOUR, new[] { (byte)generalData.RetentionTime }, node);
        }

        // The calibrated setpoint takes two bytes at addresses 14 and 15, written most significant
        // byte first. For example, 300 is written as 0x01, 0x2C.
        WriteMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, TASK_LEVEL, Conversion.ToBigEndianByteArray((ushort)generalData.CalibratedSetpoint), node);
        WriteMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, DAYLIGHT_REG_CUTOFF, new[] { generalData.DaylightRegulationCutoff }, node);

        // The final parameter 1 follows the field writes. The get command used 0 in the same
        // position.
        var parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);
        parameters[1] = 1;

        base.WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_SETTINGS_CMD, parameters, node, true);

        base.LockMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, node);
    }

    /// <summary>
    /// The group parameter receives the channel number (1-based) from QueueGroupDataWrite.
    /// </summary>
    private void WriteApplicationModeChannelSettingsUpdateCommand(ActiLumeWiredModeGroupData groupData, int group, int modeNumber, NetworkNode node)
    {
        byte daylightOffsetBits = 0;

        // The basic byte holds the occupancy mode in bits 0 to 1 and the daylight offset in bits
        // 2 to 4. The offset is written only for channels after the first. For example, occupancy
        // mode 2 with offset 3 gives 2 | 12 = 14.
        if (group > 1)
        {
            // The shift is not masked. Validation keeps the offset between 0 and 7, which keeps it
            // inside bits 2 to 4.
            daylightOffsetBits = (byte)(groupData.DaylightOffset << 2);
        }

        // Occupancy mode is not masked either. Validation keeps it between 0 and 2, which keeps it
        // inside bits 0 to 1.
        byte basicControlConfiguration = (byte)(groupData.OccupancyMode | daylightOffsetBits);

        // The extended byte holds daylight override in bit 0, switching in bit 1 and regulation in
        // bit 2. For example, switching and regulation without override give 6.
        byte daylightOverride = (byte)(groupData.DaylightOverride ? 1 : 0);
        byte daylightSwitching = (byte)((groupData.DaylightSwitching ? 1 : 0) << 1);
        byte daylightRegulation = (byte)((groupData.DaylightRegulation ? 1 : 0) << 2);

        byte extendedControlConfiguration = (byte)(daylightOverride | daylightSwitching | daylightRegulation);

        base.UnlockMemoryBank(CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB, node);

        WriteMemoryBank(CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB, BASIC_CONTROL_CONFIGURATION, new[] { basicControlConfiguration }, node);
        WriteMemoryBank(CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB, EXTENDED_CONTROL_CONFIGURATION, new[] { extendedControlConfiguration }, node);
        // The switch-on level is written as a single byte at address 6.
        WriteMemoryBank(CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB, LOCAL_OCCUPANCY_SWITCH_ON_LEVEL, new[] { (byte)groupData.SwitchOnLevel }, node);

        // Channel settings take three parameters: channel, mode and then 1. The get command for
        // the channel sends the same first two with 0 last.
        var parameters = new byte[3];
        parameters[0] = Convert.ToByte(group);
        parameters[1] = Convert.ToByte(modeNumber);
        parameters[2] = 1;

        base.WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_CHANNEL_SETTINGS_CMD, parameters, node, true);

        base.LockMemoryBank(CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB, node);
    }

    /// <summary>
    /// Packs the first entry into bits 0 to 1 and the second into bits 2 to 3. For example, [2, 1]
    /// gives 2 | 4 = 6.
    /// </summary>
    private void WriteApplicationModeGroupBasedLinkingSettingsUpdateCommand(List<int> groupBasedLinkingData, int modeNumber, NetworkNode node)
    {
        var data1 = (byte)(groupBasedLinkingData[0] | (groupBasedLinkingData[1] << 2));

        var parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);
        parameters[1] = 1;

        base.UnlockMemoryBank(GROUP_BASED_LINKING_MB, node);
        WriteMemoryBank(GROUP_BASED_LINKING_MB, GROUP_BASED_LINKING_ADDR, new[] { data1 }, node);
        base.WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_GROUPBASED_LINKING_CMD, parameters, node, true);
        base.LockMemoryBank(GROUP_BASED_LINKING_MB, node);
    }

    /// <summary>
    /// Entry n goes into byte n / 4, at bit 2 × (n % 4). For example, entries 0 to 3 of [1, 2, 0,
    /// 1] give 1 | 8 | 0 | 64 = 73 in data[0].
    /// </summary>
    private void WriteApplicationModeModeBasedLinkingSettingsUpdateCommand(List<int> modeBasedLinkingData, int modeNumber, NetworkNode node)
    {
        const int dataLength = 4;
        var data = new byte[dataLength];

        data[0] = (byte)(modeBasedLinkingData[0] | (modeBasedLinkingData[1] << 2) | (modeBasedLinkingData[2] << 4) | (modeBasedLinkingData[3] << 6));

        data[1] = (byte)(modeBasedLinkingData[4] | (modeBasedLinkingData[5] << 2) | (modeBasedLinkingData[6] << 4) | (modeBasedLinkingData[7] << 6));

        data[2] = (byte)(modeBasedLinkingData[8] | (modeBasedLinkingData[9] << 2) | (modeBasedLinkingData[10] << 4) | (modeBasedLinkingData[11] << 6));

        data[3] = (byte)(modeBasedLinkingData[12] | (modeBasedLinkingData[13] << 2) | (modeBasedLinkingData[14] << 4) | (modeBasedLinkingData[15] << 6));

        base.UnlockMemoryBank(MODE_BASED_LINKING_MB, node);

        // All four bytes are written in a single call from address 4.
        WriteMemoryBank(MODE_BASED_LINKING_MB, MODE_BASED_LINKING_ADDR, data, node);

        var parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);
        parameters[1] = 1;

        base.WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_MODEBASED_LINKING_CMD, parameters, node, true);

        base.LockMemoryBank(MODE_BASED_LINKING_MB, node);
    }

    #endregion


    #region Read

    /// <summary>
    /// Reads each field separately. The cutoff is read last because its reply adds the finished
    /// row. The calibrated setpoint is read as two bytes.
    /// </summary>
    private void ReadCurrentApplicationModeGeneralSettings(NetworkNode node)
    {
        ReadMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, HOLD_TIME, 1,
            ReadCurrentApplicationModeGeneralSettingsReplyHandler, node);

        ReadMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, SMART_TIME, 1,
            ReadCurrentApplicationModeGeneralSettingsReplyHandler, node);

        ReadMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, DWELL_TIME, 1,
            ReadCurrentApplicationModeGeneralSettingsReplyHandler, node);

        ReadMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, PROLONG_TIME, 1,
            ReadCurrentApplicationModeGeneralSettingsReplyHandler, node);

        // Grace and retention are read whatever the _fullFunctionality setting, so the row always
        // carries their stored values.
        ReadMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, GRACE, 1,
            ReadCurrentApplicationModeGeneralSettingsReplyHandler, node);

        ReadMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, POWER_UP, 1,
            ReadCurrentApplicationModeGeneralSettingsReplyHandler, node);

        ReadMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, BACKGROUND_LEVEL, 1,
            ReadCurrentApplicationModeGeneralSettingsReplyHandler, node);

        ReadMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, MAN_OVERRIDE_BEHAVIOUR, 1,
            ReadCurrentApplicationModeGeneralSettingsReplyHandler, node);

        // Two bytes are read here, and the reply handler combines them most significant first.
        ReadMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, TASK_LEVEL, 2,
            ReadCurrentApplicationModeGeneralSettingsReplyHandler, node);

        ReadMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, DAYLIGHT_REG_CUTOFF, 1,
            ReadCurrentApplicationModeGeneralSettingsReplyHandler, node);
    }

    /// <summary>
    /// The switch-on level is read last because its reply adds the channel row and resets the
    /// buffer for the next channel.
    /// </summary>
    private void ReadCurrentApplicationModeChannelSettings(NetworkNode node)
    {
        base.ReadMemoryBank(CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB, BASIC_CONTROL_CONFIGURATION, 1,
            ReadCurrentApplicationModeChannelSettingsReplyHandler, node);

        base.ReadMemoryBank(CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB, EXTENDED_CONTROL_CONFIGURATION, 1,
            ReadCurrentApplicationModeChannelSettingsReplyHandler, node);

        base.ReadMemoryBank(CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB, LOCAL_OCCUPANCY_SWITCH_ON_LEVEL, 1,
            ReadCurrentApplicationModeChannelSettingsReplyHandler, node);
    }

    /// <summary>
    /// One byte carries both group-based linking values.
    /// </summary>
    private void ReadCurrentApplicationModeGroupBasedLinkingSettings(NetworkNode node)
    {
        base.ReadMemoryBank(GROUP_BASED_LINKING_MB, GROUP_BASED_LINKING_ADDR, 1,
            ReadCurrentApplicationModeGroupBasedLinkingHandler, node);
    }

    /// <summary>
    /// Four bytes are read, and the reply handler turns each into four rows.
    /// </summary>
    private void ReadCurrentApplicationModeModeBasedLinkingSettings(NetworkNode node)
    {
        ReadMemoryBank(MODE_BASED_LINKING_MB, MODE_BASED_LINKING_ADDR, 4, ReadCurrentApplicationModeModeBasedLinkingReplyHandler, node);
    }

    #endregion

    /// <summary>
    /// Values are matched to columns by position, in the column order set in the constructor.
    /// </summary>
    private void AddGeneralDataRow(ActiLumeWiredModeGeneralData actiLumeWiredModeGeneralData)
    {
        var generalRows = FeatureData[FeatureSet.ActiLumeWiredMode.GeneralValues].Rows;

        generalRows.Add(actiLumeWiredModeGeneralData.HoldTimer,
            actiLumeWiredModeGeneralData.ProlongTimer,
            actiLumeWiredModeGeneralData.SmartTimer,
            actiLumeWiredModeGeneralData.LightStatus,
            actiLumeWiredModeGeneralData.BackgroundLevel,
            actiLumeWiredModeGeneralData.DwellTime,
            actiLumeWiredModeGeneralData.CalibratedSetpoint,
            actiLumeWiredModeGeneralData.DaylightRegulationCutoff,
            actiLumeWiredModeGeneralData.GraceTimer,
            actiLumeWiredModeGeneralData.GraceFading,
            actiLumeWiredModeGeneralData.RetentionTime);
    }

    /// <summary>
    /// Values are matched to columns by position, in the order set in the constructor: occupancy,
    /// the three daylight flags, offset and then switch-on level.
    /// </summary>
    private void AddGroupDataRow(ActiLumeWiredModeGroupData actiLumeWiredModeGroupData)
    {
        var groupRows = FeatureData[FeatureSet.ActiLumeWiredMode.GroupValues].Rows;

        groupRows.Add(actiLumeWiredModeGroupData.OccupancyMode,
            actiLumeWiredModeGroupData.DaylightOverride,
            actiLumeWiredModeGroupData.DaylightSwitching,
            actiLumeWiredModeGroupData.DaylightRegulation,
            actiLumeWiredModeGroupData.DaylightOffset,
            actiLumeWiredModeGroupData.SwitchOnLevel);
    }

    /// <summary>
    /// Each value becomes its own row, in list order.
    /// </summary>
    private void AddGroupBasedLinkingRows(IEnumerable<int> groupBasedLinkingData)
    {
        foreach (var d in groupBasedLinkingData)
        {
            FeatureData[FeatureSet.ActiLumeWiredMode.GroupBasedLinking].Rows.Add(d);
        }
    }

    private void AddModeBasedLinkingRows(IEnumerable<int> modeBasedLinkingData)
    {
        foreach (var d in modeBasedLinkingData)
        {
            FeatureData[FeatureSet.ActiLumeWiredMode.ModeBasedLinking].Rows.Add(d);
        }
    }

    #region Read Methods
    /// <summary>
    /// Dispatches on the reply's address. Any address without a case label is ignored. The buffer
    /// it fills is the one created by QueueModeSettingsRead.
    /// </summary>
    private void ReadCurrentApplicationModeGeneralSettingsReplyHandler(CommunicationMessage message)
    {
        switch (message.Addr)
        {
            case HOLD_TIME:
                _generalDataReadBuffer.HoldTimer = message.Data[0];
                break;

            case SMART_TIME:
                _generalDataReadBuffer.SmartTimer = message.Data[0];
                break;

            case DWELL_TIME:
                _generalDataReadBuffer.DwellTime = message.Data[0];
                break;

            case PROLONG_TIME:
                _generalDataReadBuffer.ProlongTimer = message.Data[0];
                break;

            case GRACE:
            {
                var data = message.Data[0];

                // This reverses the packing of the grace byte. Bits 0 to 2 give the grace timer and
                // bit 3 gives grace fading. For example, 0x0D gives grace timer 5 and grace fading.
                var graceTimer = data & 7;
                var graceFading = (data & 8) >> 3 == 1;

                _generalDataReadBuffer.GraceTimer = graceTimer;
                _generalDataReadBuffer.GraceFading = graceFading;
                break;
            }

            case POWER_UP:
                _generalDataReadBuffer.LightStatus = message.Data[0];
                break;

            case BACKGROUND_LEVEL:
                _generalDataReadBuffer.BackgroundLevel = message.Data[0];
                break;

            case MAN_OVERRIDE_BEHAVIOUR:
                _generalDataReadBuffer.RetentionTime = message.Data[0];
                break;

            case TASK_LEVEL:
                var ms = (int)message.Data[0];
                var ls = (int)message.Data[1];

                // The shift binds tighter than the OR, so bytes 0x01 and 0x2C give 256 + 44 = 300.
                _generalDataReadBuffer.CalibratedSetpoint = ms << 8 | ls;
                break;

            case DAYLIGHT_REG_CUTOFF:
                _generalDataReadBuffer.DaylightRegulationCutoff = message.Data[0];

                // The cutoff completes the buffer, so the row is added here. The buffer is not
                // reset afterwards.
                AddGeneralDataRow(_generalDataReadBuffer);
                break;
        }
    }

    /// <summary>
    /// Fills the current channel buffer from the basic and extended bytes. The switch-on level
    /// reply closes the channel.
    /// </summary>
    private void ReadCurrentApplicationModeChannelSettingsReplyHandler(CommunicationMessage message)
    {
        switch (message.Addr)
        {
            case BASIC_CONTROL_CONFIGURATION:
                var data1 = message.Data[0];

                // Mask 3 takes bits 0 to 1 for the occupancy mode, and mask 28 takes bits 2 to 4
                // for the daylight offset. For example, 14 gives occupancy mode 2 and offset 3.
                var occupancyMode = data1 & 3;
                // The offset is decoded for every channel, including channel 1, whose offset bits
                // the update leaves at zero.
                var daylightOffset = (data1 & 28) >> 2;

                _groupDataReadBuffer.OccupancyMode = occupancyMode;
                _groupDataReadBuffer.DaylightOffset = daylightOffset;
                break;

            case EXTENDED_CONTROL_CONFIGURATION:
                var data2 = message.Data[0];

                // These reverse the extended byte packing. For example, 6 gives no override,
                // switching on and regulation on.
                var daylightOverride = (data2 & 1) == 1;
                var daylightSwitching = (data2 & 2) >> 1 == 1;
                var daylightRegulation = (data2 & 4) >> 2 == 1;

                _groupDataReadBuffer.DaylightOverride = daylightOverride;
                _groupDataReadBuffer.DaylightSwitching = daylightSwitching;
                _groupDataReadBuffer.DaylightRegulation = daylightRegulation;
                break;

            case LOCAL_OCCUPANCY_SWITCH_ON_LEVEL:
                _groupDataReadBuffer.SwitchOnLevel = message.Data[0];
                // The row is added before the buffer is replaced. Rows therefore follow the order
                // in which switch-on level replies arrive.
                AddGroupDataRow(_groupDataReadBuffer);
                _groupDataReadBuffer = new ActiLumeWiredModeGroupData();
                break;
        }
    }

    /// <summary>
    /// Only bits 0 to 3 are decoded, and the upper four bits are ignored. For example, 6 gives the
    /// rows 2 and 1.
    /// </summary>
    private void ReadCurrentApplicationModeGroupBasedLinkingHandler(CommunicationMessage message)
    {
        var data1 = message.Data[0];

        var groupNumber1 = data1 & 3;
        var groupNumber2 = (data1 & 12) >> 2;

        var rowData = new List<int> { groupNumber1, groupNumber2 };

        AddGroupBasedLinkingRows(rowData);
    }

    /// <summary>
    /// Yields four rows per reply byte, starting from the low bits. A four-byte reply gives sixteen
    /// rows, and a byte of 73 gives 1, 2, 0, 1.
    /// </summary>
    private void ReadCurrentApplicationModeModeBasedLinkingReplyHandler(CommunicationMessage message)
    {
        var data1 = message.Data;

        var rowData = new List<int>();

        for (var i = 0; i < data1.Length; i++)
        {
            var data = data1[i];

            rowData.Add(data & 3);
            rowData.Add((data & 12) >> 2);
            rowData.Add((data & 48) >> 4);
            rowData.Add((data & 192) >> 6);
        }

        AddModeBasedLinkingRows(rowData);
    }
    #endregion

    #region General Write Methods

    /// <summary>
    /// The second parameter byte is left at its default of 0, which marks this as a get command.
    /// Convert.ToByte runs only when the queued action executes.
    /// </summary>
    private void WriteApplicationModeGeneralSettingsGetCommand(int modeNumber, NetworkNode node)
    {
        var parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);

        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_SETTINGS_CMD, parameters, node, true);
    }

    /// <summary>
    /// Sends channel, mode and a third byte left at 0. The channel comes first, as in the channel
    /// update.
    /// </summary>
    private void WriteApplicationModeChannelSettingsGetCommand(int channel, int modeNumber, NetworkNode node)
    {
        var parameters = new byte[3];
        parameters[0] = Convert.ToByte(channel);
        parameters[1] = Convert.ToByte(modeNumber);

        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_CHANNEL_SETTINGS_CMD, parameters, node, true);
    }

    /// <summary>
    /// Sends the mode followed by a 0 byte, using the group-based linking command code.
    /// </summary>
    private void WriteApplicationModeGroupBasedLinkingSettingsGetCommand(int modeNumber, NetworkNode node)
    {
        var parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);

        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_GROUPBASED_LINKING_CMD, parameters, node, true);
    }

    /// <summary>
    /// Sends the mode followed by a 0 byte, using the mode-based linking command code.
    /// </summary>
    private void WriteApplicationModeModeBasedLinkingSettingsGetCommand(int modeNumber, NetworkNode node)
    {
        var parameters = new byte[2];
        parameters[0] = Convert.ToByte(modeNumber);

        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_MODEBASED_LINKING_CMD, parameters, node, true);
    }

    #endregion
}
