/*
 * Reads and writes a lighting node's general settings in one feature memory bank and exposes them
 * as a single-row DataTable. A refresh clears the table, starts a fresh read buffer and queues
 * reads of seven bank addresses. Each reply goes to ParseGeneralDataMessage, which fills the
 * shared buffer; the row is stored only when the DALI port configuration reply is parsed, so that
 * read is issued last. Applying validates the input and queues the writes between an unlock and a
 * lock; in reduced mode it first queues a read of the device's fade time so the write keeps it.
 */
using CommLayer;
using CommLayerInterface;
using FeatureActiLume.Scripts;
using FeatureGenerics.Scripts;
using NetworkLayout;
using System;
using System.Collections.Generic;
using System.Data;
using Utility;
using static FeatureActiLume.FeatureActiLumeUtility;

class ActiLumeGeneralScript : FeatureScript
{
    private const UInt16 FEATURE_MB = 0x640B;
    private const UInt16 CONTROLS_COMMAND_ENTRY_MB = 0x6402;
    private const Byte AREA_LIGHTING_CONTROL_SYSTEM_SETTINGS_CMD = 0x6F;
    /// <summary>
    /// Byte addresses within the feature bank; the calibrated setpoint is read as two bytes (6 and
    /// 7), so the output configuration starts at 8.
    /// </summary>
    private const Byte REGION = 4;
    private const Byte APPLICATION_MODE = 5;
    private const Byte CALIBRATED_SETPOINT = 6;
    private const Byte OUTPUT_CONFIGURATION = 8;
    private const Byte IR_GROUP_ADDR = 9;
    private const Byte OCCUPANCY_SHARING = 10;
    private const Byte DALI_PORT_CONFIGURATION = 0x0B;

    /// <summary>
    /// When false, the caller's fade time is neither validated nor written, and the value read back
    /// from the device is kept instead.
    /// </summary>
    private readonly Boolean _fullFunctionality;
    /// <summary>
    /// Fade time taken from the device by ReadFadeTimeBank for reduced-mode writes; it stays 0
    /// until such a read is handled.
    /// </summary>
    private Byte _fadeTimeBuffer;
    /// <summary>
    /// Collects field values across the separate read replies of one refresh and is replaced at the
    /// start of each refresh.
    /// </summary>
    private ActiLumeGeneralData _generalDataReadBuffer;

    /// <summary>
    /// Column order matters because StoreGeneralDataRow adds rows positionally, so any new column
    /// must be added in the same place there.
    /// </summary>
    internal ActiLumeGeneralScript(ICommunicationManager commManager, Boolean fullFunctionality) : base(commManager, null)
    {
        _fullFunctionality = fullFunctionality;

        var table = new DataTable(FeatureSet.ActiLumeGeneral.Values);

        table.Columns.Add(FeatureSet.ActiLumeGeneral.Region, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeGeneral.Mode, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeGeneral.CalibratedSetpoint, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeGeneral.DaliConfig, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeGeneral.OccupancySharing, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeGeneral.IrChannel, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeGeneral.BurnIn, typeof(Boolean));
        table.Columns.Add(FeatureSet.ActiLumeGeneral.WalkTest, typeof(Boolean));
        table.Columns.Add(FeatureSet.ActiLumeGeneral.FadeTime, typeof(Int32));
        table.Columns.Add(FeatureSet.ActiLumeGeneral.SendHvacMessages, typeof(Boolean));

        FeatureData.Add(FeatureSet.ActiLumeGeneral.Values, table);
    }

    public override List<UInt16> UsedMemoryBanks()
    {
        return new List<UInt16> { FEATURE_MB };
    }

    internal void RefreshGeneralData(NetworkNode node)
    {
        FeatureData[FeatureSet.ActiLumeGeneral.Values].Clear();

        // A new buffer keeps values from an earlier refresh from leaking into this row if a reply
        // is missing.
        _generalDataReadBuffer = new ActiLumeGeneralData();

        QueueAction(() => ReadGeneralDataBanks(node), FeatureSet.ActiLumeGeneral.Values, ReadWriteStatus.Reading, node);
    }

    internal void ApplyGeneralData(ActiLumeGeneralData actiLumeGeneralData, NetworkNode node)
    {
        if (actiLumeGeneralData == null)
        {
            throw new ArgumentNullException(nameof(actiLumeGeneralData));
        }

        // All range checks run before anything is queued or the table is cleared.
        ValidateValueIsWithinRange(
            nameof(actiLumeGeneralData.Region),
            actiLumeGeneralData.Region,
            0, 1
        );

        ValidateValueIsWithinRange(
            nameof(actiLumeGeneralData.Mode),
            actiLumeGeneralData.Mode,
            1, ResourceLoader.GetInt(18)
        );

        ValidateValueIsWithinRange(
            nameof(actiLumeGeneralData.CalibratedSetpoint),
            actiLumeGeneralData.CalibratedSetpoint,
            0, ResourceLoader.GetInt(19)
        );

        ValidateValueIsWithinRange(
            nameof(actiLumeGeneralData.Configuration),
            actiLumeGeneralData.Configuration,
            0, 2
        );

        ValidateValueIsWithinRange(
            nameof(actiLumeGeneralData.IrChannel),
            actiLumeGeneralData.IrChannel,
            0, 7
        );

        ValidateValueIsWithinRange(
            nameof(actiLumeGeneralData.OccupancySharing),
            actiLumeGeneralData.OccupancySharing,
            0, 2
        );

        // The fade time is checked only in full mode, because in reduced mode the caller's value
        // is never written.
        if (_fullFunctionality)
        {
            ValidateValueIsWithinRange(
                nameof(actiLumeGeneralData.FadeTime),
                actiLumeGeneralData.FadeTime,
                0, ResourceLoader.GetInt(17)
            );
        }

        // Nothing in the write path adds a row, so the table stays empty until the next refresh.
        FeatureData[FeatureSet.ActiLumeGeneral.Values].Clear();

        var actions = new List<Action>();

        // Placed ahead of the write in the same action list so the device's fade time is captured
        // into _fadeTimeBuffer for the output configuration byte.
        if (!_fullFunctionality)
        {
            actions.Add(() => ReadFadeTimeBank(node));
        }

        actions.Add(() => WriteGeneralDataBanks(actiLumeGeneralData, node));

        QueueActions(actions, FeatureSet.ActiLumeGeneral.Values, ReadWriteStatus.Writing, node);
    }

    protected void StoreGeneralDataRow(ActiLumeGeneralData actiLumeGeneralData)
    {
        var rows = FeatureData[FeatureSet.ActiLumeGeneral.Values].Rows;

        // Values go in by position: Configuration fills the DaliConfig column and OccupancySharing
        // precedes IrChannel, matching the constructor.
        rows.Add(
            actiLumeGeneralData.Region,
            actiLumeGeneralData.Mode,
            actiLumeGeneralData.CalibratedSetpoint,
            actiLumeGeneralData.Configuration,
            actiLumeGeneralData.OccupancySharing,
            actiLumeGeneralData.IrChannel,
            actiLumeGeneralData.BurnIn,
            actiLumeGeneralData.WalkTest,
            actiLumeGeneralData.FadeTime,
            actiLumeGeneralData.SendHvacMessages
        );
    }

    protected void ReadGeneralDataBanks(NetworkNode node)
    {
        // Every reply is routed to ParseGeneralDataMessage, which tells the fields apart by the
        // reply's address.
        ReadMemoryBank(FEATURE_MB, REGION, 1, ParseGeneralDataMessage, node);
        ReadMemoryBank(FEATURE_MB, APPLICATION_MODE, 1, ParseGeneralDataMessage, node);
        ReadMemoryBank(FEATURE_MB, CALIBRATED_SETPOINT, 2, ParseGeneralDataMessage, node);
        ReadMemoryBank(FEATURE_MB, OUTPUT_CONFIGURATION, 1, ParseGeneralDataMessage, node);
        ReadMemoryBank(FEATURE_MB, IR_GROUP_ADDR, 1, ParseGeneralDataMessage, node);
        ReadMemoryBank(FEATURE_MB, OCCUPANCY_SHARING, 1, ParseGeneralDataMessage, node);
        ReadMemoryBank(FEATURE_MB, DALI_PORT_CONFIGURATION, 1, ParseGeneralDataMessage, node);
    }

    protected void WriteGeneralDataBanks(ActiLumeGeneralData actiLumeGeneralData, NetworkNode node)
    {
        // Validated to 0..2, so it fits in bits 0-1 of the port configuration byte.
        var configuration = (Byte)actiLumeGeneralData.Configuration;

        // Bit 2 holds the burn-in flag and bit 3 the walk-test flag. For example, Configuration 2
        // with burn-in on and walk test off gives 0x06.
        var burnIn = (Byte)((actiLumeGeneralData.BurnIn ? 1 : 0) << 2);
        var walkTest = (Byte)((actiLumeGeneralData.WalkTest ? 1 : 0) << 3);

        var daliPortConfiguration = (Byte)(configuration | burnIn | walkTest);

        // Bit 0 is the HVAC flag. The fade time is shifted left by one to sit above it, so 3 with
        // the HVAC flag set gives 0x07.
        var sendHvacMessages = (Byte)(actiLumeGeneralData.SendHvacMessages ? 0x01 : 0x00);

        // In reduced mode the buffered device value is used, so a buffered fade time of 5 becomes
        // 0x0A, or 0x0B with the HVAC flag.
        var fadeTimeMask = _fullFunctionality ? (Byte)(actiLumeGeneralData.FadeTime << 1) : (Byte)(_fadeTimeBuffer << 1);

        var outputConfiguration = (Byte)(sendHvacMessages | fadeTimeMask);

        // The bank is unlocked before the field writes and locked again only after the command
        // entry is sent.
        UnlockMemoryBank(FEATURE_MB, node);
        WriteMemoryBank(FEATURE_MB, REGION, new Byte[] { (Byte)actiLumeGeneralData.Region }, node);
        WriteMemoryBank(FEATURE_MB, APPLICATION_MODE, new Byte[] { (Byte)actiLumeGeneralData.Mode }, node);
        // Sent high byte first, so 300 becomes { 0x01, 0x2C }, which the parser turns back into
        // (0x01 << 8) + 0x2C = 300.
        WriteMemoryBank(FEATURE_MB, CALIBRATED_SETPOINT, Conversion.ToBigEndianByteArray((UInt16)actiLumeGeneralData.CalibratedSetpoint), node);
        WriteMemoryBank(FEATURE_MB, OUTPUT_CONFIGURATION, new Byte[] { outputConfiguration }, node);
        WriteMemoryBank(FEATURE_MB, IR_GROUP_ADDR, new Byte[] { (Byte)actiLumeGeneralData.IrChannel }, node);
        WriteMemoryBank(FEATURE_MB, OCCUPANCY_SHARING, new Byte[] { (Byte)actiLumeGeneralData.OccupancySharing }, node);
        WriteMemoryBank(FEATURE_MB, DALI_PORT_CONFIGURATION, new Byte[] { daliPortConfiguration }, node);
        WriteCommandEntry(CONTROLS_COMMAND_ENTRY_MB, AREA_LIGHTING_CONTROL_SYSTEM_SETTINGS_CMD, new Byte[] { 0x01 }, node, true);
        LockMemoryBank(FEATURE_MB, node);
    }

    protected void HandleFadeTimeMessage(CommunicationMessage message)
    {
        // Replies for any other address are ignored.
        if (message.Addr == OUTPUT_CONFIGURATION)
        {
            // The HVAC flag in bit 0 is dropped by the right shift after masking.
            _fadeTimeBuffer = (Byte)((message.Data[0] & ResourceLoader.GetInt(43)) >> 1);
        }
    }

    protected void ParseGeneralDataMessage(CommunicationMessage message)
    {
        switch (message.Addr)
        {
            case REGION:
                _generalDataReadBuffer.Region = message.Data[0];
                break;
            case APPLICATION_MODE:
                _generalDataReadBuffer.Mode = message.Data[0];
                break;
            case CALIBRATED_SETPOINT:
                // Reverses the big-endian write, with the first byte as the high byte.
                _generalDataReadBuffer.CalibratedSetpoint = (message.Data[0] << 8) + message.Data[1];
                break;
            case OUTPUT_CONFIGURATION:
                var outputConfiguration = message.Data[0];

                // Unpacks the byte written by WriteGeneralDataBanks: bit 0 is the HVAC flag and
                // the masked bits above it, shifted down, are the fade time.
                _generalDataReadBuffer.SendHvacMessages = (outputConfiguration & 0x01) == 0x01;
                _generalDataReadBuffer.FadeTime = (outputConfiguration & ResourceLoader.GetInt(43)) >> 1;

                break;
            case IR_GROUP_ADDR:
                _generalDataReadBuffer.IrChannel = message.Data[0];
                break;
            case OCCUPANCY_SHARING:
                _generalDataReadBuffer.OccupancySharing = message.Data[0];
                break;
            case DALI_PORT_CONFIGURATION:
                var daliPortConfiguration = message.Data[0];

                // For example, 0x06 gives Configuration 2, burn-in on and walk test off.
                _generalDataReadBuffer.Configuration = daliPortConfiguration & 0x03;
                _generalDataReadBuffer.BurnIn = ((daliPortConfiguration & 0x04) >> 2) == 0x01;
                _generalDataReadBuffer.WalkTest = ((daliPortConfiguration & 0x08) >> 3) == 0x01;

                // The row is built from whatever the buffer holds now, so any field whose reply
                // has not yet been parsed keeps its default.
                StoreGeneralDataRow(_generalDataReadBuffer);
                break;
        }
    }

    /// <summary>
    /// Used only on the reduced-mode write path; the reply goes to HandleFadeTimeMessage, not to
    /// the general parser.
    /// </summary>
    private void ReadFadeTimeBank(NetworkNode node)
    {
        ReadMemoryBank(FEATURE_MB, OUTPUT_CONFIGURATION, 1, HandleFadeTimeMessage, node);
    }
}
