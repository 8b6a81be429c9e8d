using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkLayout;
using Utility;
using CommLayerInterface;
using CommLayer;
using FeatureActiLume;
using FeatureActiLume.Scripts;
using FeatureGenerics.Scripts;

/// <summary>
/// Feature script for the wireless general settings and burn-in state. It fills two tables: the
/// settings values table and the burn-in table.
/// </summary>
internal class ActiLumeWirelessGeneralFeature : FeatureScript
{
    #region Constants

    // Command Entry
    private const ushort CONTROLS_CAPABILITIES_MB = 0x643C;
    private const byte CONTROL_FEATURES_CONFIGURATION_3 = 0x09;

    private const ushort CONTROLS_COMMAND_ENTRY_MB = 0x643D;
    private const byte SET_FEATURE_CMD = 0x01; // 1
    private const byte HUNDRED_HOURS_BURN_IN_CMD_VALUE = 0x02; // 2

    private const byte AREA_LIGHTING_CONTROL_SYSTEM_SETTINGS_CMD = 0x6F; // 111

    private const ushort FEATURE_MB = 0x643F;

    // Addr
    private const byte REGION = 0x04; // 4
    private const byte APPLICATION_MODE = 0x05; // 5
    private const byte CALIBRATED_SETPOINT = 0x06; // 6
    private const byte IR_GROUP_ADDR = 0x09; // 9
    private const byte SETPOINT_CORRECTION_FACTOR = 0x18; // 24
    private const byte OCCUPANCY_MODE_OVERRIDE = 0x19; // 25

    #endregion

    /// <summary>
    /// Collects the separate memory-bank replies of one general-data read until the last one
    /// arrives. Every read replaces it, so replies from an earlier read are not mixed in.
    /// </summary>
    private ActiLumeWirelessGeneralData _generalDataReadBuffer;

    /// <summary>
    /// Each table is registered in FeatureData under the same key it is created with. The queue and
    /// row helpers look tables up by that key.
    /// </summary>
    internal ActiLumeWirelessGeneralFeature(ICommunicationManager commManager) : base(commManager, null) 
    {
        DataTable otherSettingsTable = new DataTable(FeatureSet.ActiLumeWirelessGeneral.Values);
        DataTable burnInTable = new DataTable(FeatureSet.ActiLumeWirelessGeneral.BurnIn);

        otherSettingsTable.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.Region, typeof(int));
        otherSettingsTable.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.Mode, typeof(int));
        otherSettingsTable.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.CalibratedSetpoint, typeof(int));
        otherSettingsTable.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.IrChannel, typeof(int));
        burnInTable.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.BurnIn, typeof(bool));
        otherSettingsTable.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.SetpointCorrectionFactor, typeof(int));
        otherSettingsTable.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.OccupancyModeOverride, typeof(int));

        FeatureData.Add(FeatureSet.ActiLumeWirelessGeneral.Values, otherSettingsTable);
        FeatureData.Add(FeatureSet.ActiLumeWirelessGeneral.BurnIn, burnInTable);
    }

    /// <summary>
    /// Only the feature bank is reported, although the burn-in read also uses the capabilities bank
    /// and writes use the command-entry bank.
    /// </summary>
    public override List<ushort> UsedMemoryBanks()
    {
        return new List<ushort>(new[] { FEATURE_MB });
    }

    #region Reading

    /// <summary>
    /// Gets the other setting record and saves it in the Feature Data.
    /// </summary>
    /// <param name="node">NetworkNode whose other setting will be read.</param>
    internal void StartGeneralDataRead(NetworkNode node)
    {
        // The old values are cleared first so the table holds only this read's row, and it stays
        // empty until the final reply comes in.
        FeatureData[FeatureSet.ActiLumeWirelessGeneral.Values].Clear();
        _generalDataReadBuffer = new ActiLumeWirelessGeneralData();
        QueueAction(()=>ReadGeneralData(node), FeatureSet.ActiLumeWirelessGeneral.Values, ReadWriteStatus.Updating, node);
    }

    /// <summary>
    /// Gets the fixture's configuration to see if burn in is set
    /// </summary>
    /// <param name="node">The network node whose burn in will be checked.</param>
    internal void StartBurnInRead(NetworkNode node)
    {
        // The old state is cleared first, so an empty table means no burn-in reply has arrived
        // yet.
        FeatureData[FeatureSet.ActiLumeWirelessGeneral.BurnIn].Clear();
        QueueAction(()=>ReadBurnInBank(node), FeatureSet.ActiLumeWirelessGeneral.BurnIn, ReadWriteStatus.Updating, node);
    }

    #endregion

    #region Writing

    /// <summary>
    /// Queues an action to write other settings to the network node.
    /// </summary>
    /// <param name="generalData">Record containing the settings values.</param>
    /// <param name="node">The network node being written to.</param>
    internal void QueueGeneralDataWrite(ActiLumeWirelessGeneralData generalData, NetworkNode node)
    {
        // All checks run before anything is queued or cleared. Invalid input throws, and the table
        // and device are left untouched.
        if (generalData == null)
            throw new ArgumentNullException(nameof(generalData));
        // The mode is only range-checked when the device lists available modes.
        if (generalData.HasAvailableModes)
            FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(generalData.Mode), generalData.Mode, 1, ResourceLoader.GetInt(33));
        FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(generalData.IrChannel), generalData.IrChannel, 0, ResourceLoader.GetInt(9));
        FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(generalData.SetpointCorrectionFactor), generalData.SetpointCorrectionFactor, ResourceLoader.GetInt(25), ResourceLoader.GetInt(21));
        // The occupancy mode override must be 0, 1 or 2.
        FeatureActiLumeUtility.ValidateValueIsWithinRange(nameof(generalData.OccupancyModeOverride), generalData.OccupancyModeOverride, 0, 2);
        // The values table is cleared because its row no longer matches the device once the write
        // starts.
        FeatureData[FeatureSet.ActiLumeWirelessGeneral.Values].Clear();
        QueueAction(() => WriteGeneralData(generalData, node), FeatureSet.ActiLumeWirelessGeneral.Values, ReadWriteStatus.Writing, node);
    }

    /// <summary>
    /// Queues an action to set the burn-in mode for the FL fixture.
    /// </summary>
    /// <param name="burnIn">Whether burn-in is on or off.</param>
    /// <param name="node">The node being burned-in.</param>
    internal void QueueBurnInWrite(bool burnIn, NetworkNode node)
    {
        // The old burn-in row is cleared so a stale state is not shown during or after the write.
        FeatureData[FeatureSet.ActiLumeWirelessGeneral.BurnIn].Clear();
        QueueAction(()=>WriteBurnIn(burnIn, node), FeatureSet.ActiLumeWirelessGeneral.BurnIn, ReadWriteStatus.Writing, node);
    }

    #endregion

    #region Helper Functions

    protected void AddGeneralDataRow(ActiLumeWirelessGeneralData actiLumeWirelessGeneralData)
    {
        // Row values are added by position, so their order must match the column order the
        // constructor creates.
        FeatureData[FeatureSet.ActiLumeWirelessGeneral.Values].Rows.Add(actiLumeWirelessGeneralData.Region, actiLumeWirelessGeneralData.Mode, actiLumeWirelessGeneralData.CalibratedSetpoint, actiLumeWirelessGeneralData.IrChannel, actiLumeWirelessGeneralData.SetpointCorrectionFactor, actiLumeWirelessGeneralData.OccupancyModeOverride);
    }

    protected void AddBurnInRow(bool burnIn)
    {
        FeatureData[FeatureSet.ActiLumeWirelessGeneral.BurnIn].Rows.Add(burnIn);
    }
    #endregion

    #region Reading

    /// <summary>
    /// Reads the other setting.
    /// </summary>
    /// <param name="node">NetworkNode whose other setting will be read.</param>
    protected void ReadGeneralData(NetworkNode node)
    {
        // The reply from the occupancy override address is the one that adds the row. If that read
        // is moved or its reply is lost, no row is added for this read.
        ReadMemoryBank(FEATURE_MB, REGION, 1, HandleGeneralDataMessage, node);
        ReadMemoryBank(FEATURE_MB, APPLICATION_MODE, 1, HandleGeneralDataMessage, node);
        // The calibrated setpoint is the only two-byte field. It is read as two bytes starting at
        // its address.
        ReadMemoryBank(FEATURE_MB, CALIBRATED_SETPOINT, 2, HandleGeneralDataMessage, node);
        ReadMemoryBank(FEATURE_MB, IR_GROUP_ADDR, 1, HandleGeneralDataMessage, node);
        ReadMemoryBank(FEATURE_MB, SETPOINT_CORRECTION_FACTOR, 1, HandleGeneralDataMessage, node);
        ReadMemoryBank(FEATURE_MB, OCCUPANCY_MODE_OVERRIDE, 1, HandleGeneralDataMessage, node);
    }

    /// <summary>
    /// Reads a fixture's burn in
    /// </summary>
    /// <param name="node">Network node being checked for burn in.</param>
    protected void ReadBurnInBank(NetworkNode node)
    {
        // Burn-in is not stored in the feature bank. It is a flag inside a capabilities-bank byte.
        ReadMemoryBank(CONTROLS_CAPABILITIES_MB, CONTROL_FEATURES_CONFIGURATION_3, 1, HandleBurnInMessage, node);
    }

    #endregion

    #region Writing

    /// <summary>
    /// Writes modified values to the fixture.
    /// </summary>
    /// <param name="generalData">Record containing modified settings values.</param>
    /// <param name="node">Network node being modified.</param>
    protected void WriteGeneralData(ActiLumeWirelessGeneralData generalData, NetworkNode node)
    {
        // The feature bank is unlocked before the writes and locked again after the apply command,
        // so every write happens while it is unlocked.
        UnlockMemoryBank(FEATURE_MB, node);

        // Only four fields are written. The calibrated setpoint is not written by this method.
        WriteMemoryBank(FEATURE_MB, APPLICATION_MODE, new[] { (byte)generalData.Mode }, node);
        WriteMemoryBank(FEATURE_MB, IR_GROUP_ADDR, new[] { (byte)generalData.IrChannel }, node);
        WriteMemoryBank(FEATURE_MB, SETPOINT_CORRECTION_FACTOR, new[] { (byte)generalData.SetpointCorrectionFactor }, node);
        WriteMemoryBank(FEATURE_MB, OCCUPANCY_MODE_OVERRIDE, new[] { (byte)generalData.OccupancyModeOverride }, node);

        byte[] data = new byte[] { 0x01 };
        // The settings command is sent after all bank writes, so the device receives it only once
        // the new values are in place.
        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, AREA_LIGHTING_CONTROL_SYSTEM_SETTINGS_CMD, data, node, true);

        LockMemoryBank(FEATURE_MB, node);
    }

    /// <summary>
    /// Writes a new burn-in mode to the fixture.
    /// </summary>
    /// <param name="burnIn">Whether to enable or disable burn-in.</param>
    /// <param name="node">Fixture being written to.</param>
    protected void WriteBurnIn(bool burnIn, NetworkNode node)
    {
        byte burnInByte = burnIn ? (byte)0x01 : (byte)0x00;
        // The payload order is the on/off flag first and the time second. The burn-in time is
        // always sent as the fixed value 2, whatever was set before. For example, enabling
        // burn-in sends 0x01 0x02.
        byte[] data = new byte[]{burnInByte, HUNDRED_HOURS_BURN_IN_CMD_VALUE};

        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, SET_FEATURE_CMD, data, node, true); // Change burnIn setting (and default burnInTime setting to 2 (100 hours) )
    }

    #endregion

    #region Reading

    /// <summary>
    /// Reads the otherSetting value.
    /// </summary>
    /// <param name="message">The message from the network node being read.</param>
    protected void HandleGeneralDataMessage(CommunicationMessage message)
    {
        // Replies are matched by address alone. Each case stores one byte into the buffer and
        // returns early, so it never reaches the row add below.
        var addr = message.Addr;

        switch (addr)
        {
            case APPLICATION_MODE:
                _generalDataReadBuffer.Mode = message.Data[0];
                return;
            case CALIBRATED_SETPOINT:
                // The first byte is the high byte. For example, 0x01 0x2C gives 256 + 44 = 300.
                _generalDataReadBuffer.CalibratedSetpoint = (message.Data[0] << 8) + message.Data[1];
                return;
            case IR_GROUP_ADDR:
                _generalDataReadBuffer.IrChannel = message.Data[0];
                return;
            case REGION:
                _generalDataReadBuffer.Region = message.Data[0];
                return;
        }

        if (addr == SETPOINT_CORRECTION_FACTOR)
        {
            _generalDataReadBuffer.SetpointCorrectionFactor = message.Data[0];
            return;
        }

        // This address is read last, so its reply finishes the buffer and adds the single row.
        if (addr == OCCUPANCY_MODE_OVERRIDE)
        {
            _generalDataReadBuffer.OccupancyModeOverride = message.Data[0];
            AddGeneralDataRow(_generalDataReadBuffer);
        }
    }

    /// <summary>
    /// Reads the burnInState
    /// </summary>
    /// <param name="message">The message from the network node being read.</param>
    protected void HandleBurnInMessage(CommunicationMessage message)
    {
        if(message.Addr == CONTROL_FEATURES_CONFIGURATION_3)
        {
            // Burn-in is bit 2 of the byte. For example, 0x04 and 0x0F both give true, and 0x0B
            // gives false.
            bool burnIn = ((message.Data[0] & 0x04) >> 0x02) == 0x01;
            AddBurnInRow(burnIn);
        }
    }
    #endregion
}
