/*
 * Converts wireless-mode settings between the view model and two tables. The general table has one
 * row of hold timer, prolong timer, background level, light status on power-up and calibrated
 * setpoint, plus retention time when the model has one. The group table has one occupancy-mode row
 * per group. GetFeatureData and SetFeatureData serve files: saving builds the tables from Model,
 * and loading first runs WirelessModeConverter and then fills a clone of Model. ReadConfiguration
 * and WriteConfiguration queue device reads and writes for both tables, and tables received from
 * the device are copied into TempModel through HandleFeatureDataReceived.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.ViewModel;
using Utility;
using FeatureGenerics;
using FeatureActiLume.Scripts;
using FeatureActiLume.ViewModel;
using System.Linq;



/// <summary>
/// The base class receives the view model and the feature set and supplies Model, TempModel, Script
/// and the read/write helpers used below.
/// </summary>
internal class ActiLumeWirelessModeDataHandler : FeatureDataHandlerBase, IFileDataHandler
{
    public ActiLumeWirelessModeDataHandler(ActiLumeWirelessModeViewModel viewModel)
        : base(viewModel, FeatureSet.ActiLumeWirelessMode)
    {
    }

    private ActiLumeWirelessModeViewModelData Model
    {
        // The cast throws InvalidCastException if the base model is of any other type.
        get { return ((ActiLumeWirelessModeViewModelData) base.Model); }
    }

    private ActiLumeWirelessModeViewModelData TempModel
    {
        // TempModel is the target of device reads, so data coming from the device does not
        // overwrite Model directly.
        get { return ((ActiLumeWirelessModeViewModelData)base.TempModel); }
    }


    /// <summary>
    /// Check Validation of Data Before Saving
    /// </summary>
    /// <returns></returns>
    public bool IsDataValidForSaving()
    {
        return Model.IsValid;
    }

    /// <summary>
    /// An infinite prolong time is stored as 255 in place of the timer, both in saved files and in
    /// data written to the device.
    /// </summary>
    private const int PROLONG_TIME_INFINITE_VALUE = 0xff;

    public FeatureData GetFeatureData(bool allowSaving)
    {
        // Created before the validity check, so an invalid model still yields a FeatureData with
        // id, extension and version but no item tables.
        var data = new FeatureData(FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);

        if (!Model.IsValid)
        {
            InvokeErrorMessage(FeatureActiLume.Strings.DataHandler_Error_FailedToSaveCheckSettings, null);
            return data;
        }

        var featureItemData = new FeatureItemData
        {
            ItemName = FeatureSet.ActiLumeWirelessMode.GeneralValues,
            FeatureData = new DataTable(FeatureSet.ActiLumeWirelessMode.GeneralValues)
        };

        // Rows.Add maps values to columns by position, so the value lists below must keep this
        // column order, with retention time last.
        featureItemData.FeatureData.Columns.Add(FeatureSet.ActiLumeWirelessMode.HoldTimer, typeof(int));
        featureItemData.FeatureData.Columns.Add(FeatureSet.ActiLumeWirelessMode.ProlongTimer, typeof(int));
        featureItemData.FeatureData.Columns.Add(FeatureSet.ActiLumeWirelessMode.ProlongTimeBackgroundLevel, typeof(int));
        featureItemData.FeatureData.Columns.Add(FeatureSet.ActiLumeWirelessMode.LightStatusOnPowerUp, typeof(int));
        featureItemData.FeatureData.Columns.Add(FeatureSet.ActiLumeWirelessMode.CalibratedSetpoint, typeof(int));

        if (Model.HasRetentionTime)
        {
            // The column exists only when HasRetentionTime is set, so the table has five or six
            // columns; loading reads the sixth only under the same flag.
            featureItemData.FeatureData.Columns.Add(FeatureSet.ActiLumeWirelessMode.RetentionTime, typeof(int));
            featureItemData.FeatureData.Rows.Add(
                Model.HoldTimer.Value,
                Model.ProlongTimeInfinite.Value ? PROLONG_TIME_INFINITE_VALUE : Model.ProlongTimer.Value,
                Model.ProlongTimeBackgroundLevel.Value,
                Model.LightStatus.Value,
                Model.CalibratedSetpoint.Value,
                Model.RetentionTime.Value);
        }
        else
        {
            featureItemData.FeatureData.Rows.Add(
                Model.HoldTimer.Value,
                Model.ProlongTimeInfinite.Value ? PROLONG_TIME_INFINITE_VALUE : Model.ProlongTimer.Value,
                Model.ProlongTimeBackgroundLevel.Value,
                Model.LightStatus.Value,
                Model.CalibratedSetpoint.Value);
        }

        data.ItemData.Add(featureItemData.ItemName, featureItemData);


        featureItemData = new FeatureItemData
        {
            ItemName = FeatureSet.ActiLumeWirelessMode.GroupValues,
            FeatureData = new DataTable()
        };

        featureItemData.FeatureData.Columns.Add(FeatureSet.ActiLumeWirelessMode.GroupOccupancyMode, typeof(int));

        // Row i corresponds to group i in Parameters order, and SetDetails relies on that index
        // when loading.
        foreach (var g in Model.GroupData.Parameters)
        {
            featureItemData.FeatureData.Rows.Add(g.OccupancyMode.Value);
        }

        data.ItemData.Add(featureItemData.ItemName, featureItemData);

        return data;
    }

    public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
    {
        // After conversion the same data object is checked and read, so the loaded tables are the
        // converted ones.
        IFeatureConversion featureConversion = new WirelessModeConverter();
        int currentVersionNumber = this.Model.FeatureVersion;
        if (!featureConversion.ConversionPossible(data, currentVersionNumber))
        {
            InvokeErrorMessage(
                string.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, data.FeatureId,
                    data.FeatureVersion), null);
            return null;
        }

        List<string> conversionErrors = new List<string>();
        try
        {
            featureConversion.ConvertData(data, currentVersionNumber, conversionErrors);
        }
        catch (Exception)
        {
            InvokeErrorMessage(
                string.Format(FeatureGenericStrings.DataHandler_Error_LoadedDataIsNotValid,
                    data.FeatureId), null);
            return null;
        }

        // Both tables are checked only after conversion, so a converter may supply a table that
        // the stored data lacked.
        if (!(data.ItemData.ContainsKey(FeatureSet.ActiLumeWirelessMode.GeneralValues) &&
              data.ItemData.ContainsKey(FeatureSet.ActiLumeWirelessMode.GroupValues)))
        {
            InvokeErrorMessage(
                string.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, FeatureId), null);
            return null;
        }

        // Values are loaded into a copy and the copy is returned, which leaves Model unchanged.
        // Fields not filled from the tables, including HasRetentionTime, keep the current model's
        // values.
        var loadedModel = (ActiLumeWirelessModeViewModelData)this.Model.Clone();


        var general = data.ItemData[FeatureSet.ActiLumeWirelessMode.GeneralValues];
        var details = data.ItemData[FeatureSet.ActiLumeWirelessMode.GroupValues];

        SetGeneralDataToTempModel(general.FeatureData, loadedModel);
        SetDetails(details.FeatureData, loadedModel);

        // Runs after both tables are applied, so validation sees the combined values.
        loadedModel.Validate();

        return loadedModel;
    }

    /// <summary>
    /// Reads feature data from device layer
    /// </summary>
    public override void ReadConfiguration()
    {
        var modeScript = (ActiLumeWirelessModeScript)Script;

        // Each read is registered under its table name; when data arrives, that name selects the
        // table in HandleFeatureDataReceived.
        ExecuteReadWriteFunction(() => modeScript.QueueGeneralDataRead(this.Model.Mode, ReadNode), FeatureSet.ActiLumeWirelessMode.GeneralValues);
        ExecuteReadWriteFunction(() => modeScript.QueueGroupDataRead(this.Model.Mode, ReadNode), FeatureSet.ActiLumeWirelessMode.GroupValues);
    }

    /// <summary>
    /// Writes device layer configuration with feature data
    /// </summary>
    public override void WriteConfiguration()
    {
        var modeScript = (ActiLumeWirelessModeScript)Script;

        // The values are taken from Model when each lambda runs, through GetGeneralData and
        // GetDetailsData.
        ExecuteReadWriteFunction(() => modeScript.QueueGeneralData(GetGeneralData(), this.Model.Mode, WriteNode), FeatureSet.ActiLumeWirelessMode.GeneralValues);
        ExecuteReadWriteFunction(() => modeScript.QueueGroupData(GetDetailsData(), this.Model.Mode, WriteNode), FeatureSet.ActiLumeWirelessMode.GroupValues);
    }


    /// <summary>
    /// Handle function for loading data received from device
    /// </summary>
    /// <param name="featureName"></param>
    public override void HandleFeatureDataReceived(string featureName)
    {
        // The table is fetched before the name check, so data for any other name is fetched and
        // then ignored.
        DataTable data = Script.GetData(featureName);
        if (featureName == FeatureSet.ActiLumeWirelessMode.GeneralValues)
        {
            SetGeneralDataToTempModel(data, TempModel);
            return;
        }

        if (featureName == FeatureSet.ActiLumeWirelessMode.GroupValues)
        {
            SetDetails(data, TempModel);
        }
    }



    private void SetGeneralDataToTempModel(DataTable data, ActiLumeWirelessModeViewModelData model)
    {
        // Only the first row is read: an empty table throws, and Field<int> throws on a DBNull
        // cell.
        model.HoldTimer.Value = data.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessMode.HoldTimer);


        int prolongTime = data.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessMode.ProlongTimer);
        // Inverse of the save mapping: 255 gives timer 0 with infinite true, and 40 gives timer 40
        // with infinite false.
        if (prolongTime == PROLONG_TIME_INFINITE_VALUE)
        {
            model.ProlongTimer.Value = 0;
            model.ProlongTimeInfinite.Value = true;
        }
        else
        {
            model.ProlongTimer.Value = prolongTime;
            model.ProlongTimeInfinite.Value = false;
        }

        model.ProlongTimeBackgroundLevel.Value = data.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessMode.ProlongTimeBackgroundLevel);

        model.LightStatus.Value = data.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessMode.LightStatusOnPowerUp);

        model.CalibratedSetpoint.Value = data.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessMode.CalibratedSetpoint);
        // The target model's flag decides; if the flag is set and the column is missing, the
        // lookup throws.
        if (model.HasRetentionTime) { model.RetentionTime.Value = data.Rows[0].Field<int>(FeatureSet.ActiLumeWirelessMode.RetentionTime); }
    }

    /// <summary>
    /// The values follow the same order as the general table columns: hold, prolong (or the 0xff
    /// marker), background level, light status, setpoint. RetentionTime is set only when there is a
    /// retention time; otherwise it keeps its default.
    /// </summary>
    ActiLumeWirelessModeGeneralData GetGeneralData()
    {
        var generalData = new ActiLumeWirelessModeGeneralData
        {
            HoldTimer = this.Model.HoldTimer.Value,
            ProlongTimer = (this.Model.ProlongTimeInfinite.Value ? PROLONG_TIME_INFINITE_VALUE : this.Model.ProlongTimer.Value),
            ProlongTimeBackgroundLevel = this.Model.ProlongTimeBackgroundLevel.Value,
            LightStatus = this.Model.LightStatus.Value,
            CalibratedSetpoint = this.Model.CalibratedSetpoint.Value,
        };

        if (this.Model.HasRetentionTime) { generalData.RetentionTime = this.Model.RetentionTime.Value; }

        return generalData;
    }

    private List<FeatureActiLume.Scripts.ActiLumeWirelessModeGroupData> GetDetailsData()
    {
        // One entry per group, in Parameters order, matching the group table that GetFeatureData
        // builds.
        var data = new List<FeatureActiLume.Scripts.ActiLumeWirelessModeGroupData>();
        foreach (var g in this.Model.GroupData.Parameters)
        {
            var p = new FeatureActiLume.Scripts.ActiLumeWirelessModeGroupData()
            {
                OccupancyMode = g.OccupancyMode.Value,
            };

            data.Add(p);
        }

        return data;
    }

    private void SetDetails(DataTable groupData, ActiLumeWirelessModeViewModelData model)
    {
        // Parameters is indexed by row number, so there must be at least as many groups as rows;
        // groups beyond the last row keep their previous values.
        for (var i = 0; i < groupData.Rows.Count; i++)
        {
            model.GroupData.Parameters[i].OccupancyMode.Value = groupData.Rows[i].Field<int>(FeatureSet.ActiLumeWirelessMode.GroupOccupancyMode);
        }
    }

}
