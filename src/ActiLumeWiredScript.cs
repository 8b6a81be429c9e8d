using CommLayer;
using CommLayerInterface;
using FeatureActiLume;
using FeatureActiLume.Scripts;
using FeatureGenerics;
using FeatureGenerics.Scripts;
using FeatureGenerics.Scripts.Device;
using NetworkLayout;
using System;
using System.Collections.Generic;
using System.Data;
using Utility;
using Utility.Strings;
using Utility.Types;
using Utility.Types.HelperClasses;

/// <summary>
/// Script for wired light sensors. It reads general and night-mode settings one byte address at a
/// time into a buffer and turns each finished buffer into a table row. Writes run unlock, byte
/// writes, command entry and lock, in that order.
/// </summary>
internal class ActiLumeWiredScript : FeatureScript
{
    #region Constants
    /// <summary>
    /// Command table bank that receives the follow-up action after a settings write, for both
    /// general and night-mode writes.
    /// </summary>
    private const ushort CONTROLS_COMMAND_ENTRY_MB = 25661;
    private const byte AREA_LIGHTING_CONTROL_SYSTEM_SETTINGS_CMD = 111;
    private const byte CONTROLS_DYNAMIC_SETTINGS = 107;
    private const ushort FEATURE_MB = 25663;
    private const byte REGION = 4;
    private const byte APPLICATION_MODE = 5;
    private const byte CALIBRATED_SETPOINT = 6;
    private const byte IR_GROUP_ADDR = 9;
    private const byte OCCUPANCY_SHARING = 10;
    private const byte CONFIGURATION = 11;
    private const byte PRESENCE_SENSOR_SENSITIVITY = 12;
    private const byte LOCAL_DAYLIGHT_SENSING = 14;
    private const byte LOCAL_PRESENCE_SENSING = 15;
    private const byte OUTPUT_CONFIGURATION = 17;
    private const byte DALI_OCCUPANCY_REPORTING = 18;
    /// <summary>
    /// Byte addresses below this bank overlap numerically with those in FEATURE_MB. Which handler
    /// receives the reply decides how an address is interpreted.
    /// </summary>
    private const ushort NIGHT_MODE_MB = 25607;
    private const byte NIGHT_MODE_HOLD_TIME = 4;
    private const byte NIGHT_MODE_PROLONG_TIME = 5;
    private const byte NIGHT_MODE_BACKGROUND_LEVEL = 6;

    #endregion

    /// <summary>
    ///     When a <see cref="ActiLumeWiredGeneralData" /> instance is read, it should go through here first.
    ///     <para>This is so computed properties can be created from raw data members.</para>
    /// </summary>
    private ActiLumeWiredGeneralData _generalDataReadBuffer;
    /// <summary>
    ///     When a <see cref="ActiLumeWiredNightModeData" /> instance is read, it should go through here first.
    ///     <para>This is so computed properties can be created from raw data members.</para>
    /// </summary>
    private ActiLumeWiredNightModeData _nightModeDataReadBuffer;

    /// <summary>
    ///     Constructor
    /// </summary>
    /// <param name="commManager">
    ///     The <see cref="ICommunicationManager" /> instance that should be handled by this
    ///     <see cref="FeatureGeneric" />.
    /// </param>
    internal ActiLumeWiredScript(ICommunicationManager commManager) : base(commManager, null)
    {
        // The column types fix what AddGeneralRow may store. An int column rejects a value that
        // cannot convert to int, and the same holds for bool.
        var generalInfo = new DataTable(FeatureSet.ActiLumeWiredGeneral.Values);
        generalInfo.Columns.Add(FeatureSet.ActiLumeWiredGeneral.Configuration, typeof(int));
        generalInfo.Columns.Add(FeatureSet.ActiLumeWiredGeneral.Mode, typeof(int));
        generalInfo.Columns.Add(FeatureSet.ActiLumeWiredGeneral.IrChannel, typeof(int));
        generalInfo.Columns.Add(FeatureSet.ActiLumeWiredGeneral.Region, typeof(int));
        generalInfo.Columns.Add(FeatureSet.ActiLumeWiredGeneral.OccupancySharing, typeof(int));
        generalInfo.Columns.Add(FeatureSet.ActiLumeWiredGeneral.LocalDaylightSensing, typeof(bool));
        generalInfo.Columns.Add(FeatureSet.ActiLumeWiredGeneral.LocalPresenceSensing, typeof(bool));
        generalInfo.Columns.Add(FeatureSet.ActiLumeWiredGeneral.PresenceSensorSensitivity, typeof(int));
        generalInfo.Columns.Add(FeatureSet.ActiLumeWiredGeneral.CalibratedSetpoint, typeof(int));
        generalInfo.Columns.Add(FeatureSet.ActiLumeWiredGeneral.SendHvacMessages, typeof(bool));
        generalInfo.Columns.Add(FeatureSet.ActiLumeWiredGeneral.DaliOccupancyReporting, typeof(bool));
        FeatureData.Add(FeatureSet.ActiLumeWiredGeneral.Values, generalInfo);

        // Holds one row per night-mode read. AddNightModeRow fills its three columns positionally.
        var nightModeInfo = new DataTable(FeatureSet.ActiLumeWiredGeneral.NightModeValues);
        nightModeInfo.Columns.Add(FeatureSet.ActiLumeWiredGeneral.NightModeHoldTime, typeof(int));
        nightModeInfo.Columns.Add(FeatureSet.ActiLumeWiredGeneral.NightModeBackgroundLevel, typeof(int));
        nightModeInfo.Columns.Add(FeatureSet.ActiLumeWiredGeneral.NightModeProlongTime, typeof(int));
        FeatureData.Add(FeatureSet.ActiLumeWiredGeneral.NightModeValues, nightModeInfo);
    }

    /// <summary>
    /// Lists the two memory banks this script reads settings from and writes settings to.
    /// </summary>
    public override List<ushort> UsedMemoryBanks()
    {
        return new List<ushort> { FEATURE_MB, NIGHT_MODE_MB };
    }

    /// <summary>
    ///     This method reads general settings from device.
    /// </summary>
    /// <param name="node">
    ///     The <see cref="NetworkNode" /> for which the command should be executed.
    ///     <para>
    ///         If default (not set) or "empty" (no populated values), the command will execute for all
    ///         <see cref="NetworkNode" /> to which this <see cref="FeatureScript" /> is subscribed.
    ///     </para>
    /// </param>
    internal void QueueGeneralRead(NetworkNode node)
    {
        // Clearing before queuing keeps rows from an earlier read out of the table while the new
        // read is pending.
        FeatureData[FeatureSet.ActiLumeWiredGeneral.Values].Clear();
        // A fresh buffer per queued read keeps values from an earlier read out of the new row.
        // When the read covers several nodes they share this one buffer. A node whose reply for
        // some address is missing keeps the previous node's value there.
        _generalDataReadBuffer = new ActiLumeWiredGeneralData();
        QueueAction(() => ReadGeneralBanks(node), FeatureSet.ActiLumeWiredGeneral.Values,
          ReadWriteStatus.Read, node);
    }

    /// <summary>
    ///     This method reads night mode illuminance areas settings from device.
    /// </summary>
    /// <param name="node">
    ///     The <see cref="NetworkNode" /> for which the command should be executed.
    ///     <para>
    ///         If default (not set) or "empty" (no populated values), the command will execute for all
    ///         <see cref="NetworkNode" /> to which this <see cref="FeatureScript" /> is subscribed.
    ///     </para>
    /// </param>
    internal void QueueNightModeRead(NetworkNode node)
    {
        FeatureData[FeatureSet.ActiLumeWiredGeneral.NightModeValues].Clear();
        _nightModeDataReadBuffer = new ActiLumeWiredNightModeData();
        QueueAction(() => ReadNightModeBanks(node), FeatureSet.ActiLumeWiredGeneral.NightModeValues,
          ReadWriteStatus.Read, node);
    }

    /// <summary>
    /// This method writes general settings to device.
    /// </summary>
    /// <param name="actiLumeWiredGeneralData">Holds all general sensor data which will be written to general MB.</param>
    /// <param name="node">
    /// The <see cref="NetworkNode"/> for which the command should be executed.
    /// <para>If default (not set) or "empty" (no populated values), the command will execute for all <see cref="NetworkNode"/> to which this <see cref="FeatureScript"/> is subscribed.</para>
    /// </param>
    internal void QueueGeneralWrite(ActiLumeWiredGeneralData actiLumeWiredGeneralData, NetworkNode node)
    {
        // A null argument throws here, on the caller's thread, rather than inside the queued
        // action.
        if (actiLumeWiredGeneralData == null)
            throw new ArgumentNullException(nameof(actiLumeWiredGeneralData));
        // Each check rejects an out-of-range value before anything is queued. A bad argument then
        // never leaves the bank unlocked with only some bytes written.
        FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(actiLumeWiredGeneralData.Configuration), actiLumeWiredGeneralData.Configuration, 0, 2);
        // The upper bound for the mode comes from resources. The value is later cast to a byte,
        // which keeps only the low 8 bits, so any bound above 255 would let a value through that
        // is written truncated.
        FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(actiLumeWiredGeneralData.Mode), actiLumeWiredGeneralData.Mode, 1, ResourceLoader.GetInt(33));
        FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(actiLumeWiredGeneralData.IrChannel), actiLumeWiredGeneralData.IrChannel, 0, 7);
        FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(actiLumeWiredGeneralData.Region), actiLumeWiredGeneralData.Region, 0, 1);
        FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(actiLumeWiredGeneralData.OccupancySharing), actiLumeWiredGeneralData.OccupancySharing, 0, 2);
        // The sensitivity accepts exactly 0 or 2. The value 1 fails though it lies between them.
        if (actiLumeWiredGeneralData.PresenceSensorSensitivity != 0 && actiLumeWiredGeneralData.PresenceSensorSensitivity != 2)
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, nameof(actiLumeWiredGeneralData.PresenceSensorSensitivity), "UserSetpoint"));
        // Rows shown before a write no longer match the device once it completes, so the table is
        // cleared until the next read.
        FeatureData[FeatureSet.ActiLumeWiredGeneral.Values].Clear();
        QueueAction(() => WriteGeneralBanks(actiLumeWiredGeneralData, node), FeatureSet.ActiLumeWiredGeneral.Values,
          ReadWriteStatus.Write, node);
    }

    /// <summary>
    /// This method writes night mode illuminance areas settings to device.
    /// </summary>
    /// <param name="nightModeData">Holds all night mode settings which will be written to night mode MB.</param>
    /// <param name="node">
    /// The <see cref="NetworkNode"/> for which the command should be executed.
    /// <para>If default (not set) or "empty" (no populated values), the command will execute for all <see cref="NetworkNode"/> to which this <see cref="FeatureScript"/> is subscribed.</para>
    /// </param>
    internal void QueueNightModeWrite(ActiLumeWiredNightModeData nightModeData, NetworkNode node)
    {
        if (nightModeData == null)
            throw new ArgumentNullException(nameof(nightModeData));
        // The hold time must lie in 1 to 8 inclusive. Zero is rejected.
        if (nightModeData.HoldTime < 1 || nightModeData.HoldTime > 8)
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, nameof(nightModeData.HoldTime), ActiLumeWiredSensorStrings.ActiLumeWiredNightModeHoldTimeError));
        // The prolong time accepts 0 to 6, plus one extra value taken from resources that lies
        // outside that range.
        if ((nightModeData.ProlongTime < 0 || nightModeData.ProlongTime > 6) && nightModeData.ProlongTime != ResourceLoader.GetInt(20))
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, nameof(nightModeData.ProlongTime), ActiLumeWiredSensorStrings.ActiLumeWiredNightModeProlongTimeError));
        // The background level must lie in 0 to 7 inclusive.
        if (nightModeData.BackgroundLevel < 0 || nightModeData.BackgroundLevel > 7)
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, nameof(nightModeData.BackgroundLevel), ActiLumeWiredSensorStrings.ActiLumeWiredNightModeBackgroundLevel1Error));
        FeatureData[FeatureSet.ActiLumeWiredGeneral.NightModeValues].Clear();
        QueueAction(() => WriteNightModeBanks(nightModeData, node), FeatureSet.ActiLumeWiredGeneral.NightModeValues,
          ReadWriteStatus.Write, node);
    }


    #region utility function
    /// <summary>
    ///     Adds <see cref="ActiLumeWiredGeneralData" /> instance to <see cref="DataTable" />.
    ///     <para>
    ///         This method is used when reading from the device.
    ///     </para>
    /// </summary>
    /// <param name="actiLumeWiredGeneralData">
    ///     The instance to be added to the <see cref="DataTable" />.
    /// </param>
    protected void AddGeneralRow(ActiLumeWiredGeneralData actiLumeWiredGeneralData)
    {
        var rows = FeatureData[FeatureSet.ActiLumeWiredGeneral.Values].Rows;
        // DataRowCollection.Add assigns values by position, so this argument order must follow the
        // column order set in the constructor, not the column names.
        rows.Add(actiLumeWiredGeneralData.Configuration, actiLumeWiredGeneralData.Mode,
          actiLumeWiredGeneralData.IrChannel, actiLumeWiredGeneralData.Region,
          actiLumeWiredGeneralData.OccupancySharing, actiLumeWiredGeneralData.LocalDaylightSensing,
          actiLumeWiredGeneralData.LocalPresenceSensing, actiLumeWiredGeneralData.PresenceSensorSensitivity,
          actiLumeWiredGeneralData.CalibratedSetpoint, actiLumeWiredGeneralData.SendHvacMessages,
          actiLumeWiredGeneralData.DaliOccupancyReporting);
    }

    /// <summary>
    ///     Adds <see cref="ActiLumeWiredNightModeData" /> instance to <see cref="DataTable" />.
    ///     <para>
    ///         This method is used when reading from the device.
    ///     </para>
    /// </summary>
    /// <param name="nightModeData">
    ///     The instance to be added to the <see cref="DataTable" />.
    /// </param>
    protected void AddNightModeRow(ActiLumeWiredNightModeData nightModeData)
    {
        var rows = FeatureData[FeatureSet.ActiLumeWiredGeneral.NightModeValues].Rows;
        // Values go in by position, in the column order hold time, background level, prolong time.
        rows.Add(nightModeData.HoldTime, nightModeData.BackgroundLevel, nightModeData.ProlongTime);
    }
    #endregion

    #region action function
    /// <summary>
    ///     Creates quotes commands for reading messages from device.
    ///     <para>
    ///         This method is called when the specified <see cref="NetworkNode" /> sends a message to the queue, or when
    ///         called by the user.
    ///     </para>
    /// </summary>
    /// <param name="node">
    ///     The <see cref="NetworkNode" /> for which the command should be executed.
    ///     <para>
    ///         If default (not set) or "empty" (no populated values), the command will execute for all
    ///         <see cref="NetworkNode" /> to which this <see cref="FeatureScript" /> is subscribed.
    ///     </para>
    /// </param>
    protected void ReadGeneralBanks(NetworkNode node)
    {
        // Each address is read as its own request, one byte long but for the two-byte calibrated
        // setpoint, and every reply goes to HandleGeneralMessage, which routes it by address.
        ReadMemoryBank(FEATURE_MB, REGION, sizeof(byte), HandleGeneralMessage, node);
        ReadMemoryBank(FEATURE_MB, APPLICATION_MODE, sizeof(byte), HandleGeneralMessage, node);
        ReadMemoryBank(FEATURE_MB, CALIBRATED_SETPOINT, sizeof(ushort), HandleGeneralMessage, node);
        ReadMemoryBank(FEATURE_MB, IR_GROUP_ADDR, sizeof(byte), HandleGeneralMessage, node);
        ReadMemoryBank(FEATURE_MB, OCCUPANCY_SHARING, sizeof(byte), HandleGeneralMessage, node);
        ReadMemoryBank(FEATURE_MB, CONFIGURATION, sizeof(byte), HandleGeneralMessage, node);
        ReadMemoryBank(FEATURE_MB, PRESENCE_SENSOR_SENSITIVITY, sizeof(byte), HandleGeneralMessage, node);
        ReadMemoryBank(FEATURE_MB, LOCAL_DAYLIGHT_SENSING, sizeof(byte), HandleGeneralMessage, node);
        ReadMemoryBank(FEATURE_MB, LOCAL_PRESENCE_SENSING, sizeof(byte), HandleGeneralMessage, node);
        ReadMemoryBank(FEATURE_MB, OUTPUT_CONFIGURATION, sizeof(byte), HandleGeneralMessage, node);
        // This read must stay last, because its reply is what adds the completed row.
        ReadMemoryBank(FEATURE_MB, DALI_OCCUPANCY_REPORTING, sizeof(byte), HandleGeneralMessage, node);
    }

    /// <summary>
    ///     Creates quotes commands for reading messages from device.
    /// <para>This method is called when the specified <see cref="NetworkNode"/> sends a message to the queue, or when called by the user.</para>
    /// </summary>
    /// <param name="node">
    /// The <see cref="NetworkNode"/> for which the command should be executed.
    /// <para>If default (not set) or "empty" (no populated values), the command will execute for all <see cref="NetworkNode"/> to which this <see cref="FeatureScript"/> is subscribed.</para>
    /// </param>
    protected void ReadNightModeBanks(NetworkNode node)
    {
        // All three replies go to HandleNightModeMessage. The background level read stays last
        // because its reply adds the row.
        ReadMemoryBank(NIGHT_MODE_MB, NIGHT_MODE_HOLD_TIME, sizeof(byte), HandleNightModeMessage, node);
        ReadMemoryBank(NIGHT_MODE_MB, NIGHT_MODE_PROLONG_TIME, sizeof(byte), HandleNightModeMessage, node);
        ReadMemoryBank(NIGHT_MODE_MB, NIGHT_MODE_BACKGROUND_LEVEL, sizeof(byte), HandleNightModeMessage, node);
    }

    /// <summary>
    /// Creates quotes commands for writing messages to device.
    /// <para>This method is called when user wants to write data to <see cref="MemoryBank" />.</para>
    /// </summary>
    /// <param name="actiLumeWiredGeneralData">Holds the general settings to be written.</param>
    /// <param name="node">
    /// The <see cref="NetworkNode"/> for which the command should be executed.
    /// <para>If default (not set) or "empty" (no populated values), the command will execute for all <see cref="NetworkNode"/> to which this <see cref="FeatureScript"/> is subscribed.</para>
    /// </param>
    protected void WriteGeneralBanks(ActiLumeWiredGeneralData actiLumeWiredGeneralData, NetworkNode node)
    {
        // Unlock memory bank
        UnlockMemoryBank(FEATURE_MB, node);

        // Write configuration data
        WriteMemoryBank(FEATURE_MB, REGION,
            new[] { (byte)actiLumeWiredGeneralData.Region }, node);
        // Each setting is cast to a single byte and written to its own address in the unlocked
        // bank. Values were range-checked in QueueGeneralWrite before queuing.
        WriteMemoryBank(FEATURE_MB, APPLICATION_MODE,
            new[] { (byte)actiLumeWiredGeneralData.Mode }, node);
        WriteMemoryBank(FEATURE_MB, IR_GROUP_ADDR,
            new[] { (byte)actiLumeWiredGeneralData.IrChannel }, node);
        WriteMemoryBank(FEATURE_MB, OCCUPANCY_SHARING,
            new[] { (byte)actiLumeWiredGeneralData.OccupancySharing }, node);
        WriteMemoryBank(FEATURE_MB, CONFIGURATION,
            new[] { (byte)actiLumeWiredGeneralData.Configuration }, node);
        WriteMemoryBank(FEATURE_MB, PRESENCE_SENSOR_SENSITIVITY,
            new[] { (byte)actiLumeWiredGeneralData.PresenceSensorSensitivity }, node);
        // Booleans are stored as 1 for true and 0 for false, which is the same encoding
        // HandleGeneralMessage reads back.
        WriteMemoryBank(FEATURE_MB, LOCAL_DAYLIGHT_SENSING,
            new[] { (byte)(actiLumeWiredGeneralData.LocalDaylightSensing ? 1 : 0) }, node);
        WriteMemoryBank(FEATURE_MB, LOCAL_PRESENCE_SENSING,
            new[] { (byte)(actiLumeWiredGeneralData.LocalPresenceSensing ? 1 : 0) }, node);
        WriteMemoryBank(FEATURE_MB, OUTPUT_CONFIGURATION,
            new[] { (byte)(actiLumeWiredGeneralData.SendHvacMessages ? 1 : 0) }, node);
        WriteMemoryBank(FEATURE_MB, DALI_OCCUPANCY_REPORTING,
            new[] { (byte)(actiLumeWiredGeneralData.DaliOccupancyReporting ? 1 : 0) }, node);

        // Write an action command to the controls command table
        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, (byte)ResourceLoader.GetInt(50),
            new byte[] { 1 }, node, true);

        // Lock memory bank
        LockMemoryBank(FEATURE_MB, node);
    }

    /// <summary>
    /// Creates quotes commands for writing messages to device.
    /// <para>This method is called when user wants to write data to <see cref="MemoryBank" />.</para>
    /// </summary>
    /// <param name="nightModeData">Holds the night mode settings to be written.</param>
    /// <param name="node">
    /// The <see cref="NetworkNode"/> for which the command should be executed.
    /// <para>If default (not set) or "empty" (no populated values), the command will execute for all <see cref="NetworkNode"/> to which this <see cref="FeatureScript"/> is subscribed.</para>
    /// </param>
    protected void WriteNightModeBanks(ActiLumeWiredNightModeData nightModeData, NetworkNode node)
    {
        // Unlock memory bank
        UnlockMemoryBank(NIGHT_MODE_MB, node);
        WriteMemoryBank(NIGHT_MODE_MB, NIGHT_MODE_HOLD_TIME,
            new[] { (byte)nightModeData.HoldTime }, node);
        WriteMemoryBank(NIGHT_MODE_MB, NIGHT_MODE_PROLONG_TIME,
            new[] { (byte)nightModeData.ProlongTime }, node);
        WriteMemoryBank(NIGHT_MODE_MB, NIGHT_MODE_BACKGROUND_LEVEL,
            new[] { (byte)nightModeData.BackgroundLevel }, node);
        // The command entry follows the byte writes and comes before the lock, so the device
        // receives it after all new night-mode values are in place.
        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, (byte)ResourceLoader.GetInt(32),
            new byte[] { 1 }, node, true);
        // Locking last means the bank stays unlocked for the whole sequence of writes and the
        // command entry.
        LockMemoryBank(NIGHT_MODE_MB, node);
    }
    #endregion

    /// <summary>
    /// Called when the FeatureActilume general message has returned.
    /// </summary>
    /// <param name="message">
    /// Packed message holding data for the specific communication layer.
    /// </param>
    protected void HandleGeneralMessage(CommunicationMessage message)
    {
        // The reply's address tells which setting the data byte belongs to, so replies may be
        // handled in any order except the row-adding one.
        switch (message.Addr)
        {
            // Replies for any other address are ignored and leave the buffer unchanged.
            default:
                break;
            case REGION:
                _generalDataReadBuffer.Region = message.Data[0];
                break;
            case APPLICATION_MODE:
                _generalDataReadBuffer.Mode = message.Data[0];
                break;
            case CALIBRATED_SETPOINT:
                // Builds a big-endian 16-bit value from the first two data bytes. For example,
                // 0x01 and 0x2C give 256 + 44 = 300.
                _generalDataReadBuffer.CalibratedSetpoint = (message.Data[0] << 8) + message.Data[1];
                break;
            case IR_GROUP_ADDR:
                _generalDataReadBuffer.IrChannel = message.Data[0];
                break;
            case OCCUPANCY_SHARING:
                _generalDataReadBuffer.OccupancySharing = message.Data[0];
                break;
            case CONFIGURATION:
                _generalDataReadBuffer.Configuration = message.Data[0];
                break;
            case PRESENCE_SENSOR_SENSITIVITY:
                _generalDataReadBuffer.PresenceSensorSensitivity = message.Data[0];
                break;
            case LOCAL_DAYLIGHT_SENSING:
                // Only the value 1 reads as true. Any other byte, including 2 or 0xFF, reads as
                // false, matching the 1/0 encoding used when writing.
                _generalDataReadBuffer.LocalDaylightSensing = message.Data[0] == 1;
                break;
            case LOCAL_PRESENCE_SENSING:
                _generalDataReadBuffer.LocalPresenceSensing = message.Data[0] == 1;
                break;
            case OUTPUT_CONFIGURATION:
                _generalDataReadBuffer.SendHvacMessages = message.Data[0] == 1;
                break;
            case DALI_OCCUPANCY_REPORTING:
                _generalDataReadBuffer.DaliOccupancyReporting = message.Data[0] == 1;
                // This address is the last one queued in ReadGeneralBanks, so its reply completes
                // the buffer and adds the row. If this reply never arrives, no row is added for
                // that node. If the read order changes, this trigger must move to the new last
                // address.
                AddGeneralRow(_generalDataReadBuffer);
                break;
        }
    }

    /// <summary>
    /// Called when the FeatureActilume Night Mode message has returned.
    /// </summary>
    /// <param name="message">
    /// Packed message holding data for the specific communication layer.
    /// </param>
    protected void HandleNightModeMessage(CommunicationMessage message)
    {
        switch (message.Addr)
        {
            default:
                break;
            case NIGHT_MODE_HOLD_TIME:
                // Raw bytes are stored as read, with no range check. A device value outside the
                // write limits still appears in the table.
                _nightModeDataReadBuffer.HoldTime = message.Data[0];
                break;
            case NIGHT_MODE_PROLONG_TIME:
                _nightModeDataReadBuffer.ProlongTime = message.Data[0];
                break;
            case NIGHT_MODE_BACKGROUND_LEVEL:
                _nightModeDataReadBuffer.BackgroundLevel = message.Data[0];
                // The background level is the last night-mode address read, so its reply adds the
                // row. Reordering ReadNightModeBanks means moving this call too.
                AddNightModeRow(_nightModeDataReadBuffer);
                break;
        }
    }
}
