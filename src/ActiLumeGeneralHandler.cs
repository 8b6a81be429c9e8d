/*
 * Moves the ActiLume general settings between a view model, a one-row DataTable used for feature
 * files, and the device script. GetFeatureData writes that table and SetFeatureData reads it back,
 * both keyed by the Values item name. The two sides agree that the fade time column exists only
 * when the model has full functionality. ReadConfiguration and WriteConfiguration run the script
 * through ExecuteReadWriteFunction. Read results are copied by HandleFeatureDataReceived into the
 * temporary model, while writes take their values from the main model.
 */
using System;
using System.Data;

using CommLayer;
using FeatureActiLume;
using FeatureActiLume.Scripts;
using FeatureActiLume.ViewModel;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;

internal class ActiLumeGeneralHandler : FeatureDataHandlerBase, IFileDataHandler
{
    #region private properties

    /// <summary>
    /// Typed view of the base Model; the cast throws InvalidCastException if the base holds a model
    /// of another type.
    /// </summary>
    private ActiLumeGeneralViewModelData ViewModel
    {
        get
        {
            return (ActiLumeGeneralViewModelData) Model;
        }
    }

    /// <summary>
    /// Typed view of the base TempModel, which HandleFeatureDataReceived fills from script data, so
    /// those values land here rather than in Model.
    /// </summary>
    private ActiLumeGeneralViewModelData TempViewModel
    {
        get
        {
            return (ActiLumeGeneralViewModelData) TempModel;
        }
    }

    #endregion

    #region public methods

    public ActiLumeGeneralHandler(ActiLumeGeneralViewModel viewModel) : base(viewModel, FeatureSet.ActiLumeGeneral)
    {
    }

    /// <summary>
    /// Saving is allowed exactly when the model currently reports itself valid; no further checks
    /// are made here.
    /// </summary>
    public bool IsDataValidForSaving()
    {
        return Model.IsValid;
    }

    public FeatureData GetFeatureData(bool allowSaving)
    {
        var featureData = new FeatureData(FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);

        // An invalid model still yields a FeatureData with id, extension and version set but no
        // item data, so callers get a non-null result after the error message is raised.
        if (!Model.IsValid)
        {
            string errorMessage = String.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, FeatureId);
            InvokeErrorMessage(errorMessage, null);
            return featureData;
        }

        // The single item is stored under the Values name, which is the key SetFeatureData later
        // looks up.
        var featureItemData = new FeatureItemData();
        featureItemData.ItemName = FeatureSet.ActiLumeGeneral.Values;
        featureItemData.FeatureData = ConvertToDataTable();
        featureData.ItemData.Add(featureItemData.ItemName, featureItemData);

        return featureData;
    }
    public FeatureViewModel SetFeatureData(FeatureData data, Boolean allowLoadingEnabled, Boolean allowLoadingConfiguration)
    {
        // Without the Values item nothing is loaded and null is returned after the error message;
        // Model itself is never changed by this method, since values go into a clone.
        if (!data.ItemData.ContainsKey(FeatureSet.ActiLumeGeneral.Values))
        {
            var errorMessage = String.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, FeatureId);
            InvokeErrorMessage(errorMessage, null);
            return null;
        }

        //Keep the old mode Data so that we do not do any cross validation
        var oldData = (ActiLumeGeneralViewModelData)Model.Clone();

        // Only the first row is read; a table with no rows makes Rows[0] throw, and a DBNull cell
        // makes Field of a non-nullable type throw.
        var featureItemData = data.ItemData[FeatureSet.ActiLumeGeneral.Values];

        //ActiLume Values
        oldData.Mode.Value = featureItemData.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeGeneral.Mode);
        oldData.Configuration.Value = featureItemData.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeGeneral.DaliConfig);
        oldData.IrChannel.Value = featureItemData.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeGeneral.IrChannel);
        oldData.CalibratedSetpoint.Value = featureItemData.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeGeneral.CalibratedSetpoint);
        oldData.Region.Value = featureItemData.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeGeneral.Region);
        oldData.BurnIn.Value = featureItemData.FeatureData.Rows[0].Field<Boolean>(FeatureSet.ActiLumeGeneral.BurnIn);
        oldData.SendHvacMessages.Value = featureItemData.FeatureData.Rows[0].Field<Boolean>(FeatureSet.ActiLumeGeneral.SendHvacMessages);
        oldData.WalkTest.Value = featureItemData.FeatureData.Rows[0].Field<Boolean>(FeatureSet.ActiLumeGeneral.WalkTest);
        oldData.OccupancySharing.Value = featureItemData.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeGeneral.OccupancySharing);
        // Files written without full functionality have no fade time column, so the clone keeps
        // its cloned fade time then; a model without full functionality ignores the column even if
        // present.
        if (oldData.FullFunctionality && featureItemData.FeatureData.Columns.Contains(FeatureSet.ActiLumeGeneral.FadeTime))
        {
            oldData.FadeTime.Value = featureItemData.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeGeneral.FadeTime);
        }
        // The clone is validated and returned as the loaded view model; this method does not
        // assign it to Model.
        oldData.Validate();
        return oldData;


    }

    #endregion

    #region public methods
    /// <summary>
    /// The feature name passed here is the same Values name that HandleFeatureDataReceived checks
    /// before copying data into TempViewModel.
    /// </summary>
    public override void ReadConfiguration()
    {
        //Read The Configuration
        var actilumeScript = (ActiLumeGeneralScript)Script;
        ExecuteReadWriteFunction(() => actilumeScript.RefreshGeneralData(ReadNode), FeatureSet.ActiLumeGeneral.Values);

    }

    public override void WriteConfiguration()
    {
        //Write The Configuration
        var actilumeScript = (ActiLumeGeneralScript)Script;
        // The data sent is built from Model at call time and includes fade time whether or not
        // full functionality is on.
        ExecuteReadWriteFunction(() => actilumeScript.ApplyGeneralData(ConvertModelToActiLumeData(), WriteNode), FeatureSet.ActiLumeGeneral.Values);

    }

    /// <summary>
    /// Feature names other than Values are ignored. Unlike SetFeatureData, fade time is always read
    /// here, so a script table without that column makes Field throw.
    /// </summary>
    public override void HandleFeatureDataReceived(string featureName)
    {
        var tempData = Script.GetData(featureName);

        if (featureName == FeatureSet.ActiLumeGeneral.Values)
        {
            TempViewModel.Mode.Value = tempData.Rows[0].Field<int>(FeatureSet.ActiLumeGeneral.Mode);
            TempViewModel.Configuration.Value = tempData.Rows[0].Field<int>(FeatureSet.ActiLumeGeneral.DaliConfig);
            TempViewModel.CalibratedSetpoint.Value = tempData.Rows[0].Field<int>(FeatureSet.ActiLumeGeneral.CalibratedSetpoint);
            TempViewModel.IrChannel.Value = tempData.Rows[0].Field<int>(FeatureSet.ActiLumeGeneral.IrChannel);
            TempViewModel.Region.Value = tempData.Rows[0].Field<int>(FeatureSet.ActiLumeGeneral.Region);
            TempViewModel.BurnIn.Value = tempData.Rows[0].Field<Boolean>(FeatureSet.ActiLumeGeneral.BurnIn);
            TempViewModel.SendHvacMessages.Value = tempData.Rows[0].Field<Boolean>(FeatureSet.ActiLumeGeneral.SendHvacMessages);
            TempViewModel.WalkTest.Value = tempData.Rows[0].Field<Boolean>(FeatureSet.ActiLumeGeneral.WalkTest);
            TempViewModel.OccupancySharing.Value = tempData.Rows[0].Field<int>(FeatureSet.ActiLumeGeneral.OccupancySharing);
            TempViewModel.FadeTime.Value = tempData.Rows[0].Field<int>(FeatureSet.ActiLumeGeneral.FadeTime);

        }
    }

    #endregion

    #region Private methods
    /// <summary>
    /// Builds a one-row table whose column order must match the positional values in Rows.Add:
    /// Region, Mode, CalibratedSetpoint, DaliConfig, OccupancySharing, IrChannel, then BurnIn,
    /// WalkTest and SendHvacMessages. Reordering only one side would put values in the wrong
    /// columns or fail type conversion.
    /// </summary>
    private DataTable ConvertToDataTable()
    {
        var dataTable = new DataTable(FeatureSet.ActiLumeGeneral.Values);

        dataTable.Columns.Add(FeatureSet.ActiLumeGeneral.Region, typeof (Int32));
        dataTable.Columns.Add(FeatureSet.ActiLumeGeneral.Mode, typeof (Int32));
        dataTable.Columns.Add(FeatureSet.ActiLumeGeneral.CalibratedSetpoint, typeof (Int32));
        dataTable.Columns.Add(FeatureSet.ActiLumeGeneral.DaliConfig, typeof (Int32));
        dataTable.Columns.Add(FeatureSet.ActiLumeGeneral.OccupancySharing, typeof (Int32));
        dataTable.Columns.Add(FeatureSet.ActiLumeGeneral.IrChannel, typeof (Int32));
        dataTable.Columns.Add(FeatureSet.ActiLumeGeneral.BurnIn, typeof (Boolean));
        dataTable.Columns.Add(FeatureSet.ActiLumeGeneral.WalkTest, typeof (Boolean));
        dataTable.Columns.Add(FeatureSet.ActiLumeGeneral.SendHvacMessages, typeof (Boolean));
        // Fade time is appended as the last column only with full functionality, so the row then
        // holds ten values instead of nine.
        if (ViewModel.FullFunctionality)
        {
            dataTable.Columns.Add(FeatureSet.ActiLumeGeneral.FadeTime, typeof (Int32));
            dataTable.Rows.Add(ViewModel.Region.Value, ViewModel.Mode.Value, ViewModel.CalibratedSetpoint.Value, ViewModel.Configuration.Value, ViewModel.OccupancySharing.Value, ViewModel.IrChannel.Value, ViewModel.BurnIn.Value, ViewModel.WalkTest.Value, ViewModel.SendHvacMessages.Value, ViewModel.FadeTime.Value);
        }
        else
        {
            dataTable.Rows.Add(ViewModel.Region.Value, ViewModel.Mode.Value, ViewModel.CalibratedSetpoint.Value, ViewModel.Configuration.Value, ViewModel.OccupancySharing.Value, ViewModel.IrChannel.Value, ViewModel.BurnIn.Value, ViewModel.WalkTest.Value, ViewModel.SendHvacMessages.Value);
        }
        return dataTable;
    }

    /// <summary>
    /// Copies every model field into the script's data object; the property the file table stores
    /// under the DaliConfig column is Configuration here.
    /// </summary>
    private ActiLumeGeneralData ConvertModelToActiLumeData()
    {
        var actiLumeGeneralData = new ActiLumeGeneralData();
        actiLumeGeneralData.Region = ViewModel.Region.Value;
        actiLumeGeneralData.Mode = ViewModel.Mode.Value;
        actiLumeGeneralData.CalibratedSetpoint = ViewModel.CalibratedSetpoint.Value;
        actiLumeGeneralData.Configuration = ViewModel.Configuration.Value;
        actiLumeGeneralData.IrChannel = ViewModel.IrChannel.Value;
        actiLumeGeneralData.BurnIn = ViewModel.BurnIn.Value;
        actiLumeGeneralData.WalkTest = ViewModel.WalkTest.Value;
        actiLumeGeneralData.SendHvacMessages = ViewModel.SendHvacMessages.Value;

        actiLumeGeneralData.OccupancySharing = ViewModel.OccupancySharing.Value;
        // FadeTime is copied even when full functionality is off, unlike in the file table.
        actiLumeGeneralData.FadeTime = ViewModel.FadeTime.Value;

        return actiLumeGeneralData;
    }
    #endregion

}
