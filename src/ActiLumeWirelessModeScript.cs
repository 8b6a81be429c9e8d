/*
 * Reads and writes one wireless-mode configuration on a network node by means of two memory banks
 * and a command-entry bank, and exposes the values as DataTables in FeatureData. The Queue methods
 * check their input, clear the matching table and queue actions through QueueActions. Reads first
 * send a command entry naming the mode, then read the bank; writes send that same read command,
 * then unlock the bank, write it, send the command entry with a trailing 0x01 and lock it again.
 * Reply handlers fill a shared read buffer and add a table row once the last expected field
 * arrives.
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
using Utility.Types;

class ActiLumeWirelessModeScript : FeatureScript
{
	/// <summary>
	/// Bank holding the general values; the byte constants below are offsets within it.
	/// </summary>
	internal const ushort CONTROLS_APPLICATION_MODE_SETTINGS_MB = 0x6440;

    /// <summary>
    /// Filled one field at a time by ParseGeneralMessage and replaced by QueueGeneralDataRead
    /// before each read, so an earlier read's fields do not leak into a new row.
    /// </summary>
    internal ActiLumeWirelessModeGeneralData GeneralDataReadBuffer;

    private const byte HOLD_TIME = 0x04;
    private const byte PROLONG_TIME = 0x07;
    private const byte POWER_UP = 0x09;
    private const byte BACKGROUND_LEVEL = 0x0A;
    /// <summary>
    /// Unlike the other offsets, this field is two bytes wide, high byte first.
    /// </summary>
    private const byte TASK_LEVEL = 0x0E;
    private const int NUMBER_OF_CHANNELS = 1;//one channel maximum for ActiLume Wireless Mode
    private const int CHANNEL = 1;

    private const ushort CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB = 0x6441;

    private const byte BASIC_CONTROL_CONFIGURATION = 0x04;

	private const ushort CONTROLS_COMMAND_ENTRY_MB = 0x643D;
	private const byte APPLICATION_MODE_SETTINGS_CMD = 0x70;
	private const byte APPLICATION_MODE_CHANNEL_SETTINGS_CMD = 0x71;

    /// <summary>
    /// Created by QueueGroupDataRead and replaced after each parsed reply.
    /// </summary>
    ActiLumeWirelessModeGroupData _groupDataReadBuffer;

    internal ActiLumeWirelessModeScript(ICommunicationManager commManager)
		: base(commManager)
	{
		// Column order here must match the order of values in AddGeneralValueRow, because rows are
		// added by position.
		DataTable generalDataTable = new DataTable(FeatureSet.ActiLumeWirelessMode.GeneralValues);
		generalDataTable.Columns.Add(FeatureSet.ActiLumeWirelessMode.HoldTimer, typeof(int));
		generalDataTable.Columns.Add(FeatureSet.ActiLumeWirelessMode.ProlongTimer, typeof(int));
		generalDataTable.Columns.Add(FeatureSet.ActiLumeWirelessMode.LightStatusOnPowerUp, typeof(int));
		generalDataTable.Columns.Add(FeatureSet.ActiLumeWirelessMode.ProlongTimeBackgroundLevel, typeof(int));
		generalDataTable.Columns.Add(FeatureSet.ActiLumeWirelessMode.CalibratedSetpoint, typeof(int));

		DataTable groupDataTable = new DataTable();
		groupDataTable.Columns.Add(FeatureSet.ActiLumeWirelessMode.GroupOccupancyMode, typeof(int));

		FeatureData.Add(FeatureSet.ActiLumeWirelessMode.GeneralValues, generalDataTable);
		FeatureData.Add(FeatureSet.ActiLumeWirelessMode.GroupValues, groupDataTable);
	}


	/// <summary>
	/// Lists only the two settings banks; the command-entry bank is not included.
	/// </summary>
	public override List<ushort> UsedMemoryBanks()
	{
		List<ushort> memBanks = new List<ushort>();
		memBanks.Add(CONTROLS_APPLICATION_MODE_SETTINGS_MB);
		memBanks.Add(CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB);
		
		return memBanks;
	}

    #region GettersSetters

    #region Getters
    internal void QueueGeneralDataRead(int modeNumber, NetworkNode node)
    {
        // Clearing before the read ensures that the table holds only the row built from this read.
        FeatureData[FeatureSet.ActiLumeWirelessMode.GeneralValues].Clear();
        GeneralDataReadBuffer = new ActiLumeWirelessModeGeneralData();

        // The mode command is queued first so that the bank reads that follow see the settings of
        // the requested mode.
        List<Action> generalDataActionsQueue = new List<Action>()
		{
			() => ReadActiLumeApplicationModeSettings(modeNumber, node),
            () => ReadGeneralMemory(node)
        };

        QueueActions(generalDataActionsQueue, FeatureSet.ActiLumeWirelessMode.GeneralValues, ReadWriteStatus.FeatureGetDataStart, node);
    }


    internal void QueueGroupDataRead(int modeNumber, NetworkNode node)
    {

        FeatureData[FeatureSet.ActiLumeWirelessMode.GroupValues].Clear();
        _groupDataReadBuffer = new ActiLumeWirelessModeGroupData();

        List<Action> groupDataActionsQueue = new List<Action>();
        // Channel is always 1, the only channel this mode supports.
        groupDataActionsQueue.Add(() => ReadActiLumeApplicationModeChannelSettings(CHANNEL, modeNumber, node));
        groupDataActionsQueue.Add(() => ReadActiLumeApplicationModeChannelSettings(node));

        QueueActions(groupDataActionsQueue, FeatureSet.ActiLumeWirelessMode.GroupValues, ReadWriteStatus.FeatureGetDataStart, node);
    }
    
    #endregion
    
    #region Setters
    internal void QueueGeneralData(ActiLumeWirelessModeGeneralData generalData, int modeNumber, NetworkNode node)
    {
        if (generalData == null)
            throw new ArgumentNullException("actiLumeGeneralData");

        // Upper bounds come from ResourceLoader; all lower bounds are 0.
        FeatureActiLumeUtility.ValidateValueIsWithinRange("Hold Timer", generalData.HoldTimer, 0, ResourceLoader.GetInt(22));
        FeatureActiLumeUtility.ValidateValueIsWithinRange("Light Status On Power Up", generalData.LightStatus, 0, 1);
        FeatureActiLumeUtility.ValidateValueIsWithinRange("Prolong Time Background Lvl", generalData.ProlongTimeBackgroundLevel, 0, ResourceLoader.GetInt(21));
        FeatureActiLumeUtility.ValidateValueIsWithinRange("Calibrated Setpoint", generalData.CalibratedSetpoint, 0, ResourceLoader.GetInt(19));

        int prolongTime = generalData.ProlongTimer;
        // A value passes if it lies in 0..GetInt(23) or equals GetInt(20) exactly. Anything
        // negative or above GetInt(20) fails, as does anything above GetInt(23) that is not
        // GetInt(20).
        if (prolongTime < 0 || prolongTime > ResourceLoader.GetInt(20) || (prolongTime > ResourceLoader.GetInt(23) && prolongTime != ResourceLoader.GetInt(20)))
            throw new ArgumentException(String.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, "Prolong Time", "0 to 5 or 15, 60, or 240"));

        FeatureData[FeatureSet.ActiLumeWirelessMode.GeneralValues].Clear();

        // The read command comes before the write, so the write starts from the current settings
        // of this mode.
        List<Action> nodeActionsQueue = new List<Action>()
		{
			() => ReadActiLumeApplicationModeSettings(modeNumber, node),
            () => SetActiLumeApplicationModeSettings(generalData, modeNumber, node)
        };

        QueueActions(nodeActionsQueue, FeatureSet.ActiLumeWirelessMode.GeneralValues, ReadWriteStatus.FeatureSetValueStart, node);
    }


    internal void QueueGroupData(List<ActiLumeWirelessModeGroupData> groupData, int modeNumber, NetworkNode node)
    {
        if (groupData == null)
            throw new ArgumentNullException("actiLumeModeGroupData");
        // With one channel, 1 × 1 = 1, so exactly one entry is required; an empty list or a list
        // of two throws.
        if (groupData.Count != NUMBER_OF_CHANNELS * NUMBER_OF_CHANNELS)
            throw new ArgumentException(String.Format(Strings.ResourceText23, NUMBER_OF_CHANNELS * NUMBER_OF_CHANNELS));
        // Steps by 1 up to 1, so only groupData[0] is checked.
        for(int i = 0; i < NUMBER_OF_CHANNELS * NUMBER_OF_CHANNELS; i += NUMBER_OF_CHANNELS)
        {
            if (groupData[i].OccupancyMode < 0 || groupData[i].OccupancyMode > 4)
                throw new ArgumentException(String.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, "Group Occupancy Mode ", "0 to 4"));
        }

        FeatureData[FeatureSet.ActiLumeWirelessMode.GroupValues].Clear();
        List<Action> groupDataActionsQueue = new List<Action>();

        // Runs once: i = 0 gives channel = 1. The loop variables are copied into locals so each
        // lambda captures its own values.
        for (int i = 0; i < NUMBER_OF_CHANNELS; i += NUMBER_OF_CHANNELS)
        {
            int channel = i + NUMBER_OF_CHANNELS;
            ActiLumeWirelessModeGroupData thisGroupData = groupData[i];
            groupDataActionsQueue.Add(() => ReadActiLumeApplicationModeChannelSettings(channel, modeNumber, node));
            groupDataActionsQueue.Add(() => SetActiLumeApplicationModeChannelSettings(thisGroupData, channel, modeNumber, node));
        }

        QueueActions(groupDataActionsQueue, FeatureSet.ActiLumeWirelessMode.GroupValues, ReadWriteStatus.FeatureSetValueStart, node);
    }

    #endregion

    #region Command Entries

    internal virtual void ReadGeneralMemory(NetworkNode node)
    {
        // Five separate reads, each routed to ParseGeneralMessage; TASK_LEVEL is read last because
        // its reply is what adds the row.
        ReadMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, HOLD_TIME, 0x01, ParseGeneralMessage, node);
        ReadMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, PROLONG_TIME, 0x01, ParseGeneralMessage, node);
        ReadMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, POWER_UP, 0x01, ParseGeneralMessage, node);
        ReadMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, BACKGROUND_LEVEL, 0x01, ParseGeneralMessage, node);
        ReadMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, TASK_LEVEL, 0x02, ParseGeneralMessage, node);
    }

	internal virtual void WriteGeneralMemory(ActiLumeWirelessModeGeneralData generalData, NetworkNode node)
    {
        // Convert.ToUInt16 throws OverflowException outside 0..65535. The bytes are reversed on
        // little-endian hosts to give high byte first, matching ParseGeneralMessage; for example
        // 300 is written as {0x01, 0x2C}.
        byte[] calibratedSetpoint = BitConverter.GetBytes(Convert.ToUInt16(generalData.CalibratedSetpoint));
        if (BitConverter.IsLittleEndian) { Array.Reverse(calibratedSetpoint); }
        // The single-byte casts keep only the low 8 bits of each value.
        WriteMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, HOLD_TIME, new byte[1] { (byte)generalData.HoldTimer }, node);
        WriteMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, PROLONG_TIME, new byte[1] { (byte)generalData.ProlongTimer }, node);
        WriteMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, POWER_UP, new byte[1] { (byte)generalData.LightStatus }, node);
        WriteMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, BACKGROUND_LEVEL, new byte[1] { (byte)generalData.ProlongTimeBackgroundLevel }, node);
        WriteMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, TASK_LEVEL, calibratedSetpoint, node);
    }

    #endregion  

	#region MessageHandlers

	internal virtual void ParseGeneralMessage(CommLayerInterface.CommunicationMessage message)
	{
		// Replies for addresses not listed are ignored.
		switch (message.Addr)
        {
			case HOLD_TIME:
				GeneralDataReadBuffer.HoldTimer = message.Data[0]; 
                return;
			case PROLONG_TIME:
				GeneralDataReadBuffer.ProlongTimer = message.Data[0]; 
                return;
            case POWER_UP:
                // Only bit 0 is kept, so the range 0..1 that the write accepts reads back
                // unchanged.
                GeneralDataReadBuffer.LightStatus = message.Data[0] & 0x01;
                return;
            case BACKGROUND_LEVEL:
                GeneralDataReadBuffer.ProlongTimeBackgroundLevel = message.Data[0];
                return;
            case TASK_LEVEL:
                // Big-endian rebuild: Data {0x01, 0x2C} gives 256 + 44 = 300. The row is added
                // here, so it holds whatever fields were parsed before this reply.
                GeneralDataReadBuffer.CalibratedSetpoint = (message.Data[0] << 8) + message.Data[1];
                AddGeneralValueRow(GeneralDataReadBuffer);
                return;
        }
	}

	internal virtual void AddGeneralValueRow(ActiLumeWirelessModeGeneralData actiLumeModeGeneralData)
    {
        FeatureData[FeatureSet.ActiLumeWirelessMode.GeneralValues].Rows.Add(new Object[] {
            actiLumeModeGeneralData.HoldTimer,
            actiLumeModeGeneralData.ProlongTimer,
            actiLumeModeGeneralData.LightStatus,
            actiLumeModeGeneralData.ProlongTimeBackgroundLevel,
            actiLumeModeGeneralData.CalibratedSetpoint });
    }

    private void AddActiLumeApplicationModeChannelSettingsToDataTable(ActiLumeWirelessModeGroupData actiLumeModeGroupData)
    {
        // The group table has a single column, so each row holds one value.
        FeatureData[FeatureSet.ActiLumeWirelessMode.GroupValues].Rows.Add(new Object[] {actiLumeModeGroupData.OccupancyMode });
    }
    #endregion

    #region Requests

    private void ReadActiLumeApplicationModeChannelSettings(NetworkNode node)
    {
		// Replies go to the message overload below, which adds one row per reply.
		ReadMemoryBank(CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB, BASIC_CONTROL_CONFIGURATION, 0x01, AddActiLumeApplicationModeChannelSettingsToDataTable, node);
	}

    private void SetActiLumeApplicationModeSettings(ActiLumeWirelessModeGeneralData generalData, int modeNumber, NetworkNode node)
    {
        // The write and the command entry both happen between unlock and lock; the lock runs only
        // if every earlier call returns without throwing.
        this.UnlockMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, node);

        WriteGeneralMemory(generalData, node);

        // The byte cast keeps only the low 8 bits of modeNumber; the trailing byte is 0x01 here
        // and 0x00 in the matching read command.
        byte[] data = new byte[2] { (byte)modeNumber, 0x01 };
        this.WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_SETTINGS_CMD, data, node, true);

        this.LockMemoryBank(CONTROLS_APPLICATION_MODE_SETTINGS_MB, node);

    }


    private void SetActiLumeApplicationModeChannelSettings(ActiLumeWirelessModeGroupData groupData, int channel, int modeNumber, NetworkNode node)
    {
        // With one channel, any channel above 1 is rejected before the bank is unlocked.
        if (channel > NUMBER_OF_CHANNELS)
            throw new InvalidOperationException(Strings.ResourceText88);

        byte occupancyMode = (byte)groupData.OccupancyMode;

        this.UnlockMemoryBank(CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB, node);
       
        WriteMemoryBank(CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB, BASIC_CONTROL_CONFIGURATION, new byte[1] { occupancyMode }, node);

        // The payload is channel, mode and 0x01; the read form of this command ends in 0x00
        // instead.
        byte[] data = new byte[3] { (byte)channel, (byte)modeNumber, 0x01 };
        this.WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_CHANNEL_SETTINGS_CMD, data, node, true);

        this.LockMemoryBank(CONTROLS_APPLICATION_MODE_CHANNEL_SETTINGS_MB, node);
    }

    private void AddActiLumeApplicationModeChannelSettingsToDataTable(CommLayerInterface.CommunicationMessage message)
    {
        const byte GROUP_OCCUPANCY_MODE = 0x04;

        // Replies from other addresses leave the buffer untouched and add no row.
        if (message.Addr != GROUP_OCCUPANCY_MODE)
            return;
        // The three low bits of the stored byte are kept as the occupancy mode, so every value
        // 0..4 that the group write accepts reads back unchanged.
        _groupDataReadBuffer.OccupancyMode = message.Data[0] & 0x07;

        // The address check above has already passed, so this case always matches.
        switch (message.Addr)
        {
            case GROUP_OCCUPANCY_MODE:
                AddActiLumeApplicationModeChannelSettingsToDataTable(_groupDataReadBuffer);
                break;
        }

        // A fresh buffer is created after every row, so each reply builds its own object.
        _groupDataReadBuffer = new ActiLumeWirelessModeGroupData();
    }
    private void ReadActiLumeApplicationModeSettings(int modeNumber, NetworkNode node)
    {
        // Convert.ToByte throws OverflowException for a mode outside 0..255, where the write path
        // truncates instead.
        byte[] data = new byte[2] { System.Convert.ToByte(modeNumber), 00 };
        this.WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_SETTINGS_CMD, data, node, true);

    }

    private void ReadActiLumeApplicationModeChannelSettings(int channel, int modeNumber, NetworkNode node)
    {
        // The same overflow rule applies to both channel and modeNumber.
        byte[] data = new byte[3] { System.Convert.ToByte(channel), System.Convert.ToByte(modeNumber), 00 };
        this.WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, APPLICATION_MODE_CHANNEL_SETTINGS_CMD, data, node, true);

    }
    #endregion

    #endregion
}
