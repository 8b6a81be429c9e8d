/*
 * Moves ActiLume wireless general settings between the view model, saved configuration data and
 * the device script. GetFeatureData packs the main model into two named tables, "Values" with four
 * int columns and "BurnIn" with one bool. SetFeatureData reads those tables back into a clone of
 * the model and validates the clone. ReadConfiguration starts two script reads whose results
 * HandleFeatureDataReceived copies into the temporary model. WriteConfiguration queues writes
 * built from the main model.
 */
using System;
using System.Data;
using FeatureActiLume.ViewModel;
using FeatureActiLume.Scripts;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using Utility;

/// <SUMMARY>
/// The feature data handler.
/// </SUMMARY>
class ActiLumeWirelessGeneralDataHandler : FeatureDataHandlerBase, IFileDataHandler
{
    /// <SUMMARY>
    /// Initializes a new instance of the <SEE cref="ActiLumeWirelessGeneralDataHandler"/> class.
    /// </SUMMARY>
    /// <PARAM name="viewModel">The <SEE cref="FeatureViewModel"/> associated with the data handler.</PARAM>
    public ActiLumeWirelessGeneralDataHandler(ActiLumeWirelessGeneralViewModel viewModel)
            : base(viewModel, FeatureSet.ActiLumeWirelessGeneral)
    {
    }

    /// <SUMMARY>
    /// Gets feature model.
    /// </SUMMARY>
    private ActiLumeWirelessGeneralViewModelData Model
    {
        // The cast throws InvalidCastException if the base class holds a model of any other type.
        get { return (ActiLumeWirelessGeneralViewModelData)base.Model; }
    }

    /// <SUMMARY>
    /// Gets feature temporary model.
    /// </SUMMARY>
    private ActiLumeWirelessGeneralViewModelData TempModel
    {
        get { return (ActiLumeWirelessGeneralViewModelData)base.TempModel; }
    }

    #region IFileDataHandler Implementation
    /// <SUMMARY>
    /// Method that tells whether the feature data is valid for saving
    /// </SUMMARY>
    /// <RETURNS>True if the data of the feature is valid</RETURNS>
    public bool IsDataValidForSaving()
    {
        // Returns the validity flag as it currently stands; nothing here re-runs validation before
        // reading it.
        return this.Model.IsValid;
    }

    /// <SUMMARY>
    /// Gets the feature data.
    /// </SUMMARY>
    /// <PARAM name="allowSaving">Specifies whether saving of configuration is allowed or not.</PARAM>
    /// <RETURNS>Feature data.</RETURNS>
    public FeatureData GetFeatureData(bool allowSaving)
    {
        // Created before the validity check so that an invalid model still yields an object with
        // id, extension and version, only without item tables.
        FeatureData featureData = new FeatureData(this.FeatureId, this.Model.FeatureIdExtension, this.Model.FeatureVersion);

        if (!this.Model.IsValid)
        {
            // The error is reported through the base class and the empty feature data is returned,
            // so callers get no exception.
            string cannotSaveError = string.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, this.FeatureId);
            base.InvokeErrorMessage(cannotSaveError);

            return featureData;
        }

        // Region and CalibratedSetpoint are read from the device but are not among these columns,
        // so they are never written to saved data.
        FeatureItemData itemData = new FeatureItemData();

        itemData.ItemName = FeatureSet.ActiLumeWirelessGeneral.Values;
        itemData.FeatureData = new DataTable(FeatureSet.ActiLumeWirelessGeneral.Values);
        itemData.FeatureData.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.Mode, typeof(int));
        itemData.FeatureData.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.IrChannel, typeof(int));
        itemData.FeatureData.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.SetpointCorrectionFactor, typeof(int));
        itemData.FeatureData.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.OccupancyModeOverride, typeof(int));
        // Rows.Add fills columns by position, so these four values must stay in the same order as
        // the columns added above.
        itemData.FeatureData.Rows.Add(Model.Mode.Value, Model.IrChannel.Value, Model.SetpointCorrectionFactor.Value, Model.OccupancyModeOverride.Value);
        featureData.ItemData.Add(itemData.ItemName, itemData);

        // A fresh instance is needed because the previous one is already stored in ItemData under
        // its own name.
        itemData = new FeatureItemData();
        itemData.ItemName = FeatureSet.ActiLumeWirelessGeneral.BurnIn;
        itemData.FeatureData = new DataTable(FeatureSet.ActiLumeWirelessGeneral.BurnIn);
        itemData.FeatureData.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.BurnIn, typeof(bool));
        itemData.FeatureData.Rows.Add(Model.BurnIn.Value);
        featureData.ItemData.Add(itemData.ItemName, itemData);

        return featureData;
    }

    /// <SUMMARY>
    /// Method to set the feature data to model
    /// </SUMMARY>
    /// <PARAM name="data">Feature data</PARAM>
    /// <PARAM name="allowLoadingEnabled">Specifies whether allow downloading enabled configuration</PARAM>
    /// <PARAM name="allowLoadingConfiguration">Specifies whether allow downloading configuration</PARAM>
    /// <RETURNS>The loaded view model data, or null if the values are missing</RETURNS>
    public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
    {
        // Only the Values entry is checked here; without it the load is abandoned with an error
        // and null is returned.
        if (!data.ItemData.ContainsKey(FeatureSet.ActiLumeWirelessGeneral.Values))
        {
            string cannotLoadConfigurationError = string.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, this.FeatureId);
            base.InvokeErrorMessage(cannotLoadConfigurationError);

            return null;
        }

        // Loading into a clone leaves the live model untouched, and any field the saved data does
        // not carry, such as Region, keeps the clone's current value.
        ActiLumeWirelessGeneralViewModelData viewModelData = (ActiLumeWirelessGeneralViewModelData)this.Model.Clone();

        FeatureItemData valuesItemData = data.ItemData[FeatureSet.ActiLumeWirelessGeneral.Values];
        // Only the first row is read, so the table must contain at least one row with an int in
        // each named column.
        viewModelData.Mode.Value = valuesItemData.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessGeneral.Mode);
        viewModelData.IrChannel.Value = valuesItemData.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessGeneral.IrChannel);
        viewModelData.SetpointCorrectionFactor.Value = valuesItemData.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessGeneral.SetpointCorrectionFactor);
        viewModelData.OccupancyModeOverride.Value = valuesItemData.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessGeneral.OccupancyModeOverride);

        FeatureItemData burnInItemData = data.ItemData[FeatureSet.ActiLumeWirelessGeneral.BurnIn];
        viewModelData.BurnIn.Value = burnInItemData.FeatureData.Rows[0].Field<bool>(FeatureSet.ActiLumeWirelessGeneral.BurnIn);

        // Validation runs on the clone, so its outcome reflects the loaded values rather than the
        // live model.
        viewModelData.Validate();

        return viewModelData;
    }
    #endregion

    #region Dynamic Content Update Hooks for Data Handler
    /// <seealso cref="IFeatureDataHandler.ReadConfiguration"/>
    public override void ReadConfiguration()
    {
        ActiLumeWirelessGeneralFeature actilumeScript = (ActiLumeWirelessGeneralFeature)this.Script;
        // The second argument is the same item name that HandleFeatureDataReceived compares
        // against when results come back.
        base.ExecuteReadWriteFunction(() => actilumeScript.StartGeneralDataRead(ReadNode), FeatureSet.ActiLumeWirelessGeneral.Values);
        base.ExecuteReadWriteFunction(() => actilumeScript.StartBurnInRead(ReadNode), FeatureSet.ActiLumeWirelessGeneral.BurnIn);
    }

    /// <seealso cref="IFeatureDataHandler.WriteConfiguration"/>
    public override void WriteConfiguration()
    {
        ActiLumeWirelessGeneralFeature actilumeScript = (ActiLumeWirelessGeneralFeature)this.Script;
        // General values go to the script as one payload object, while burn-in is sent as a single
        // bool in a separate call.
        base.ExecuteReadWriteFunction(() => actilumeScript.QueueGeneralDataWrite(GetScriptData(), WriteNode), FeatureSet.ActiLumeWirelessGeneral.Values);
        base.ExecuteReadWriteFunction(() => actilumeScript.QueueBurnInWrite(Model.BurnIn.Value, WriteNode), FeatureSet.ActiLumeWirelessGeneral.BurnIn);
    }

    /// <seealso cref="IFeatureDataHandler.HandleFeatureDataReceived(String)"/>
    public override void HandleFeatureDataReceived(string featureName)
    {
        // Received values go into TempModel, not Model, and include Region and CalibratedSetpoint,
        // which only the device supplies.
        DataTable valuesTable = this.Script.GetData(featureName);
        if (featureName == FeatureSet.ActiLumeWirelessGeneral.Values)
        {
            TempModel.Region.Value = valuesTable.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessGeneral.Region);
            TempModel.Mode.Value = valuesTable.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessGeneral.Mode);
            TempModel.CalibratedSetpoint.Value = valuesTable.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessGeneral.CalibratedSetpoint);
            TempModel.SetpointCorrectionFactor.Value = valuesTable.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessGeneral.SetpointCorrectionFactor);
            TempModel.IrChannel.Value = valuesTable.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessGeneral.IrChannel);
            TempModel.OccupancyModeOverride.Value = valuesTable.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessGeneral.OccupancyModeOverride);
        }

        // A name that matches neither item leaves TempModel unchanged.
        if (featureName == FeatureSet.ActiLumeWirelessGeneral.BurnIn)
            TempModel.BurnIn.Value = valuesTable.Rows[0].Field<bool>(FeatureSet.ActiLumeWirelessGeneral.BurnIn);
    }
    #endregion

    /// <SUMMARY>
    /// Gets the data to send to the script for writing the general values
    /// </SUMMARY>
    /// <RETURNS>Data to be sent to script</RETURNS>
    private ActiLumeWirelessGeneralData GetScriptData()
    {
        // Builds the write payload from the main model; for example, an empty AvailableModes list
        // gives HasAvailableModes false, and a single entry gives true.
        ActiLumeWirelessGeneralData scriptData = new ActiLumeWirelessGeneralData();
        scriptData.Mode = Model.Mode.Value;
        scriptData.IrChannel = Model.IrChannel.Value;
        scriptData.SetpointCorrectionFactor = Model.SetpointCorrectionFactor.Value;
        scriptData.OccupancyModeOverride = Model.OccupancyModeOverride.Value;
        scriptData.HasAvailableModes = Model.AvailableModes.Count > 0;

        return scriptData;
    }
}
