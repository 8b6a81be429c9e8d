using System;

using CommLayer;
using FeatureActiLume;
using FeatureActiLume.Scripts;
using NetworkLayout;
using Utility;
using CommLayerInterface;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;

/// <summary>
/// Handler for the wireless-mode general settings. On top of the base handler's general memory it
/// reads and writes the retention time byte in a separate memory bank.
/// </summary>
internal class WirelessModeGeneralHandler : ActiLumeWirelessModeScript
{
    private const byte RETENTION_TIME = 13;

    public WirelessModeGeneralHandler(ICommunicationManager commManager)
        : base(commManager)
    {
        // The column is added once per handler instance. Adding a column with the same name a
        // second time to the same table makes DataTable throw.
        FeatureData[FeatureSet.ActiLumeWirelessMode.GeneralValues].Columns.Add(FeatureSet.ActiLumeWirelessMode.RetentionTime, typeof(Int32));
    }
    
    internal override void ReadGeneralMemory(NetworkNode node)
    {
        // The retention time bank is read first, then the base general memory. Replies from both
        // reads arrive through ParseGeneralMessage.
        ReadMemoryBank((UInt16)ResourceLoader.GetInt(68), (byte)ResourceLoader.GetInt(3), (byte)ResourceLoader.GetInt(2), ParseGeneralMessage, node);
        
        base.ReadGeneralMemory(node);
    }
    
    internal override void ParseGeneralMessage(CommunicationMessage message)
    {
        // Only a reply at the retention time address is handled here. Any other address goes to
        // the base parser, so the base fields are still filled.
        if (message.Addr == ResourceLoader.GetInt(3))
        {
            // Only the first data byte is used, whatever length the reply carries.
            GeneralDataReadBuffer.RetentionTime = message.Data[0];
        }
        else
        {
            base.ParseGeneralMessage(message);
        }
    }

    internal override void WriteGeneralMemory(ActiLumeWirelessModeGeneralData generalData, NetworkNode node)
    {
        // The buffer length comes from the same resource entry as the read length, so a write
        // covers the same bytes a read returns.
        var data = new byte[ResourceLoader.GetInt(2)];
        // Only byte 0 is set. Any further bytes in the buffer stay zero and are written to the
        // device as zero.
        data[0] = (byte)generalData.RetentionTime;
        WriteMemoryBank((UInt16)ResourceLoader.GetInt(68), (byte)ResourceLoader.GetInt(3), data, node);
         
        base.WriteGeneralMemory(generalData, node);
    }

    internal override void AddGeneralValueRow(ActiLumeWirelessModeGeneralData actiLumeModeGeneralData)
    {
        var rows = FeatureData[FeatureSet.ActiLumeWirelessMode.GeneralValues].Rows;
        // Values are matched to columns by position, so this order must follow the column order of
        // the table.
        rows.Add(actiLumeModeGeneralData.HoldTimer, actiLumeModeGeneralData.ProlongTimer, actiLumeModeGeneralData.LightStatus, actiLumeModeGeneralData.ProlongTimeBackgroundLevel, actiLumeModeGeneralData.CalibratedSetpoint, actiLumeModeGeneralData.RetentionTime);
         
    }
}
