/*
 * Moves ActiLume mode settings between a typed view-model data object, DataTable-based FeatureData
 * used for files, and script calls that read, write or reset a device node. Saving flattens the
 * general, group and linking values into tables keyed by item names from FeatureSet.ActiLumeMode.
 * Loading fills a clone of the model from those tables, validates it and returns it. Device reads
 * are only queued, and their results come back through HandleFeatureDataReceived, which fills
 * TempModel rather than Model. The save, load, reset, read and write paths visit the sections in
 * the same order, and handle mode-based linking only when FullFunctionality is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Utility;

using FeatureActiLume.Scripts;
using FeatureActiLume.ViewModel;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using FeatureGenerics;

/// <summary>
/// Binds to the ActiLumeMode feature through the base class, which supplies the Model, TempModel,
/// Script, ReadNode, WriteNode and ExecuteReadWriteFunction members used here.
/// </summary>
class ActiLumeModeDataHandler : FeatureDataHandlerBase, IFileDataHandler
{
    #region Construction and Initializing Methods

    /// <summary>
    /// The view model is handed to the base together with the feature key; the typed Model and
    /// TempModel properties below cast back from what the base stores.
    /// </summary>
    public ActiLumeModeDataHandler(ActiLumeModeViewModel viewModel)
        : base(viewModel, FeatureSet.ActiLumeMode)
    {
    }

    #endregion

    #region Properties
    /// <summary>
    /// Typed view of the base TempModel, the target that HandleFeatureDataReceived fills with
    /// device read results; the cast throws if the base holds another type.
    /// </summary>
    private ActiLumeModeViewModelData TempModel
    {
        get
        {
            return (ActiLumeModeViewModelData) base.TempModel;
        }
    }

    /// <summary>
    /// Typed view of the base Model, the source for saving and writing and for the mode passed to
    /// every script request.
    /// </summary>
    private ActiLumeModeViewModelData Model
    {
        get
        {
            return (ActiLumeModeViewModelData) base.Model;
        }
    }
    #endregion Properties

    #region Public Methods
    

    /// <summary>
    /// Checks if the data is valid for saving.
    /// </summary>
    /// <returns>True, if the data is valid for saving, otherwise false.</returns>
    public bool IsDataValidForSaving()
    {
        return Model.IsValid;
    }

    /// <summary>
    /// Builds one FeatureItemData per section, keyed by its ItemName, so the result holds three
    /// items in reduced mode and four with FullFunctionality. On an invalid model it reports an
    /// error and returns the header-only FeatureData with no items, which SetFeatureData would
    /// later reject for missing keys.
    /// </summary>
    public FeatureData GetFeatureData(bool allowSaving)
    {
        // The same base model is also read through its view-model type for FullFunctionality and
        // the two linking containers.
        ActiLumeModeViewModel viewModel = (ActiLumeModeViewModel) base.Model;
        FeatureData fData = new FeatureData(FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);

        if (!Model.IsValid)
        {
            InvokeErrorMessage(
                "Data is not saved", null);

            return fData;
        }

        DataTable dataGeneral = GeneralValuesToTable();

        FeatureItemData parametersGeneral = new FeatureItemData()
        {
            ItemName = FeatureSet.ActiLumeMode.GeneralValues,
            FeatureData = dataGeneral
        };

        fData.ItemData.Add(parametersGeneral.ItemName, parametersGeneral);

        DataTable dataGroup = GroupValuesToTable();

        FeatureItemData parametersGroup = new FeatureItemData()
        {
            ItemName = FeatureSet.ActiLumeMode.GroupValues,
            FeatureData = dataGroup
        };

        fData.ItemData.Add(parametersGroup.ItemName, parametersGroup);

        // Mode-based linking is saved only in full mode, which is why SetFeatureData treats that
        // item as optional.
        if (viewModel.FullFunctionality)
        {
            DataTable modeBasedLinking = LinkValuesToTable(viewModel.ModeBasedLinkingValues);

            FeatureItemData modeLinkingValues = new FeatureItemData()
            {
                ItemName = FeatureSet.ActiLumeMode.ModeBasedLinking,
                FeatureData = modeBasedLinking
            };

            fData.ItemData.Add(modeLinkingValues.ItemName, modeLinkingValues);
        }

        DataTable groupBasedLinking = LinkValuesToTable(viewModel.GroupBasedLinkingValues);

        FeatureItemData groupLinkingValues = new FeatureItemData()
        {
            ItemName = FeatureSet.ActiLumeMode.GroupBasedLinking,
            FeatureData = groupBasedLinking
        };

        fData.ItemData.Add(groupLinkingValues.ItemName, groupLinkingValues);

        return fData;
    }

    /// <summary>
    /// Rejects data missing any of the three always-saved items, reporting an error and returning
    /// null; ModeBasedLinking may be absent.
    /// </summary>
    public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
    {
        if (!data.ItemData.ContainsKey(FeatureSet.ActiLumeMode.GeneralValues)
            || !data.ItemData.ContainsKey(FeatureSet.ActiLumeMode.GroupValues)
            || !data.ItemData.ContainsKey(FeatureSet.ActiLumeMode.GroupBasedLinking))
        {
            string errorMessage = string.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, FeatureId);

            InvokeErrorMessage(errorMessage, null);

            return null;
        }

        // All loading goes into a clone, so Model itself is not changed here and an exception
        // while parsing a table leaves it intact; the caller receives the filled clone.
        ActiLumeModeViewModelData tempModel = (ActiLumeModeViewModelData) Model.Clone();
        FeatureItemData parameters;

        GeneralValuesFromTable(tempModel, data);

        GroupValuesFromTable(tempModel, data);

        // FullFunctionality comes from the clone, that is from the current model and not from the
        // file, so a full-mode file loaded into a reduced model skips its mode-based links.
        if (tempModel.FullFunctionality)
        {
            if(data.ItemData.ContainsKey(FeatureSet.ActiLumeMode.ModeBasedLinking))
            {
                parameters = data.ItemData[FeatureSet.ActiLumeMode.ModeBasedLinking];

                ModeBasedLinkValuesFromTable(parameters.FeatureData, tempModel);
            }
        }

        // GroupBasedLinking was checked at the top, so this lookup cannot miss.
        parameters = data.ItemData[FeatureSet.ActiLumeMode.GroupBasedLinking];

        GroupBasedLinkValuesFromTable(parameters.FeatureData, tempModel);
        // Validation runs on the result, but the clone is returned whether or not it is valid, so
        // callers must check its state.
        tempModel.Validate();
        return tempModel;
    }
    #endregion Public Methods

    #region Protected Methods

    /// <summary>
    /// Asks the script to reset each section for the current mode on the write node, one
    /// ExecuteReadWriteFunction call per section tagged with its item name, in the same order as
    /// reading and writing.
    /// </summary>
    public override void ResetConfiguration()
    {
        ExecuteReadWriteFunction(() => ((ActiLumeModeScript)Script).RequestGeneralModeSettings(Model.Mode, base.WriteNode), FeatureSet.ActiLumeMode.GeneralValues);
        
        ExecuteReadWriteFunction(() => ((ActiLumeModeScript)Script).RequestGroupModeSettings(Model.Mode, base.WriteNode), FeatureSet.ActiLumeMode.GroupValues);

        if (Model.FullFunctionality)
        {
            ExecuteReadWriteFunction(() => ((ActiLumeModeScript)Script).RequestModeBasedLinking(Model.Mode, base.WriteNode), FeatureSet.ActiLumeMode.ModeBasedLinking);
        }

        ExecuteReadWriteFunction(() => ((ActiLumeModeScript)Script).RequestGroupBasedLinking(Model.Mode, base.WriteNode), FeatureSet.ActiLumeMode.GroupBasedLinking);
    }

    /// <summary>
    /// Only queues the reads; the values arrive later per item name in HandleFeatureDataReceived
    /// and land in TempModel.
    /// </summary>
    public override void ReadConfiguration()
    {
        ExecuteReadWriteFunction(() => ((ActiLumeModeScript)Script).QueueModeReads(Model.Mode, base.ReadNode), FeatureSet.ActiLumeMode.GeneralValues);

        ExecuteReadWriteFunction(() => ((ActiLumeModeScript)Script).QueueModeChannelReads(Model.Mode, base.ReadNode), FeatureSet.ActiLumeMode.GroupValues);

        if (Model.FullFunctionality)
        {
            ExecuteReadWriteFunction(() => ((ActiLumeModeScript)Script).QueueModeLinkingReads(Model.Mode, base.ReadNode), FeatureSet.ActiLumeMode.ModeBasedLinking);
        }

        ExecuteReadWriteFunction(() => ((ActiLumeModeScript)Script).QueueGroupLinkingReads(Model.Mode, base.ReadNode), FeatureSet.ActiLumeMode.GroupBasedLinking);
    }

    /// <summary>
    /// Conversion from Model happens inside each lambda, so the values sent are those present when
    /// ExecuteReadWriteFunction invokes it.
    /// </summary>
    public override void WriteConfiguration()
    {
        ExecuteReadWriteFunction(() => ((ActiLumeModeScript)Script).WriteModeGeneralData(this.GeneralValuesToParameters(), Model.Mode, base.WriteNode), FeatureSet.ActiLumeMode.GeneralValues);

        ExecuteReadWriteFunction(() => ((ActiLumeModeScript)Script).WriteModeGroupData(this.GroupValuesToParameters(), Model.Mode, base.WriteNode), FeatureSet.ActiLumeMode.GroupValues);

        if (Model.FullFunctionality)
        {
            ExecuteReadWriteFunction(() => ((ActiLumeModeScript)Script).WriteModeBasedLinking(this.LinkValuesToParameters(Model.ModeBasedLinkingValues), Model.Mode, base.WriteNode), FeatureSet.ActiLumeMode.ModeBasedLinking);
        }

        ExecuteReadWriteFunction(() => ((ActiLumeModeScript)Script).WriteGroupBasedLinking(this.LinkValuesToParameters(Model.GroupBasedLinkingValues), Model.Mode, base.WriteNode), FeatureSet.ActiLumeMode.GroupBasedLinking);
    }

    /// <summary>
    /// Handles a received feature data item.
    /// </summary>
    /// <param name="featureName">The name of the feature.</param>
    public override void HandleFeatureDataReceived(string featureName)
    {
        // The table is fetched by the received item name, and its layout differs per section.
        DataTable dataItem = Script.GetData(featureName);

        // Unlike GeneralValuesFromTable, this branch reads all eight columns from row 0 without
        // checking for the full-mode columns, so the received table must contain them.
        if (featureName == FeatureSet.ActiLumeMode.GeneralValues)
        {
        #region Actilume
            // use per feature the signal name as defined in the feature interface specification
            // for details see the corresponding feature document. Do not use string constants as parameter name.

            TempModel.HoldTimer.Value = dataItem.Rows[0].Field<int>(FeatureSet.ActiLumeMode.HoldTimer);

            TempModel.SmartTimer.Value = dataItem.Rows[0].Field<int>(FeatureSet.ActiLumeMode.SmartTimer);

            TempModel.ProlongTimer.Value = dataItem.Rows[0].Field<int>(FeatureSet.ActiLumeMode.ProlongTimer);

            TempModel.ProlongTimeBackgroundLevel.Value = dataItem.Rows[0].Field<int>(FeatureSet.ActiLumeMode.ProlongTimeBackgroundLevel);

            TempModel.LightStatus.Value = dataItem.Rows[0].Field<int>(FeatureSet.ActiLumeMode.LightStatusOnPowerUp);

            TempModel.GraceTimer.Value = dataItem.Rows[0].Field<int>(FeatureSet.ActiLumeMode.GraceTimer);

            TempModel.GraceFading.Value = dataItem.Rows[0].Field<bool>(FeatureSet.ActiLumeMode.GraceFading);

            TempModel.RetentionTime.Value = dataItem.Rows[0].Field<int>(FeatureSet.ActiLumeMode.RetentionTime);
        #endregion
        }
        else if (featureName == FeatureSet.ActiLumeMode.GroupValues)
        {
            // Bounded by the model's group count, not the row count, so the table needs at least
            // one row per group; with 4 groups, rows 0 to 3 are read and any extra rows are
            // ignored.
            for (int i = 0; i < TempModel.GroupData.Parameters.Count; i++)
            {
                TempModel.GroupData.Parameters[i].OccupancyMode.Value = dataItem.Rows[i].Field<int>(FeatureSet.ActiLumeMode.GroupOccupancyMode);

                TempModel.GroupData.Parameters[i].ActivateDaylightRegulation.Value = dataItem.Rows[i].Field<bool>(FeatureSet.ActiLumeMode.GroupActivateDaylightRegulation);
                
                TempModel.GroupData.Parameters[i].DaylightSwitching.Value = dataItem.Rows[i].Field<bool>(FeatureSet.ActiLumeMode.GroupDaylightSwitching);

                TempModel.GroupData.Parameters[i].DaylightRegulation.Value = dataItem.Rows[i].Field<bool>(FeatureSet.ActiLumeMode.GroupDaylightRegulation);

                TempModel.GroupData.Parameters[i].DaylightOverride.Value = dataItem.Rows[i].Field<bool>(FeatureSet.ActiLumeMode.GroupDaylightOverride);

                TempModel.GroupData.Parameters[i].DaylightOffset.Value = dataItem.Rows[i].Field<int>(FeatureSet.ActiLumeMode.GroupDaylightOffset);
            }
        }
        else if (featureName == FeatureSet.ActiLumeMode.ModeBasedLinking)
        {
            ModeBasedLinkValuesFromTable(dataItem, TempModel);
        }
        else if (featureName == FeatureSet.ActiLumeMode.GroupBasedLinking)
        {
            GroupBasedLinkValuesFromTable(dataItem, TempModel);
        }

        // An item name that matches no branch is ignored after its table has been fetched.
        return;
    }
    #endregion Protected Methods

    #region Private Methods

    /// <summary>
    /// Copies the eight general values into the script's parameter object; unlike the file table,
    /// it always includes the grace and retention values regardless of FullFunctionality.
    /// </summary>
    private ActiLumeModeGeneralData GeneralValuesToParameters()
    {
        ActiLumeModeGeneralData parameters = new ActiLumeModeGeneralData();

        parameters.HoldTimer = Model.HoldTimer.Value;
        parameters.SmartTimer = Model.SmartTimer.Value;
        parameters.ProlongTimer = Model.ProlongTimer.Value;
        parameters.GraceTimer = Model.GraceTimer.Value;
        parameters.GraceFading = Model.GraceFading.Value;
        parameters.ProlongTimeBackgroundLevel = Model.ProlongTimeBackgroundLevel.Value;
        parameters.LightStatus = Model.LightStatus.Value;
        parameters.RetentionTime = Model.RetentionTime.Value;
        
        return parameters;
    }
    /// <summary>
    /// The table carries the GeneralValues name and one row; the five base columns always exist and
    /// three more are added in full mode.
    /// </summary>
    private DataTable GeneralValuesToTable()
    {
        DataTable dt = new DataTable(FeatureSet.ActiLumeMode.GeneralValues);

        dt.Columns.Add(FeatureSet.ActiLumeMode.HoldTimer, typeof(int));

        dt.Columns.Add(FeatureSet.ActiLumeMode.SmartTimer, typeof(int));

        dt.Columns.Add(FeatureSet.ActiLumeMode.ProlongTimer, typeof(int));

        dt.Columns.Add(FeatureSet.ActiLumeMode.ProlongTimeBackgroundLevel, typeof(int));

        dt.Columns.Add(FeatureSet.ActiLumeMode.LightStatusOnPowerUp, typeof(int));

        if (Model.FullFunctionality)
        {
            dt.Columns.Add(FeatureSet.ActiLumeMode.GraceTimer, typeof(int));

            dt.Columns.Add(FeatureSet.ActiLumeMode.GraceFading, typeof(bool));

            dt.Columns.Add(FeatureSet.ActiLumeMode.RetentionTime, typeof(int));
        }

        // Rows.Add takes values by position, so each list must match the column order above: eight
        // values in full mode, five otherwise.
        if (Model.FullFunctionality)
        {
            dt.Rows.Add(
            Model.HoldTimer.Value,
            Model.SmartTimer.Value,
            Model.ProlongTimer.Value,
            Model.ProlongTimeBackgroundLevel.Value,
            Model.LightStatus.Value,
            Model.GraceTimer.Value,
            Model.GraceFading.Value,
            Model.RetentionTime.Value
            );
        }
        else
        {
            dt.Rows.Add(
            Model.HoldTimer.Value,
            Model.SmartTimer.Value,
            Model.ProlongTimer.Value,
            Model.ProlongTimeBackgroundLevel.Value,
            Model.LightStatus.Value);
        }

        return dt;
    }

    /// <summary>
    /// One row per group in model order; loaders match rows to groups by index, so that order is
    /// what links them.
    /// </summary>
    private DataTable GroupValuesToTable()
    {
        DataTable dt = new DataTable();
        
        dt.Columns.Add(FeatureSet.ActiLumeMode.GroupOccupancyMode, typeof(int));

        dt.Columns.Add(FeatureSet.ActiLumeMode.GroupDaylightOverride, typeof(bool));

        dt.Columns.Add(FeatureSet.ActiLumeMode.GroupDaylightSwitching, typeof(bool));

        dt.Columns.Add(FeatureSet.ActiLumeMode.GroupDaylightRegulation, typeof(bool));

        dt.Columns.Add(FeatureSet.ActiLumeMode.GroupDaylightOffset, typeof(int));

        if (Model.FullFunctionality)
        {
            dt.Columns.Add(FeatureSet.ActiLumeMode.GroupActivateDaylightRegulation, typeof(bool));
        }
        // Values are added positionally, so override precedes switching and regulation here
        // exactly as in the columns, even though loaders read by column name.
        foreach (var grp in Model.GroupData.Parameters)
        {
            if (Model.FullFunctionality)
            {
                dt.Rows.Add(
                grp.OccupancyMode.Value,
                grp.DaylightOverride.Value,
                grp.DaylightSwitching.Value,
                grp.DaylightRegulation.Value,
                grp.DaylightOffset.Value,
                grp.ActivateDaylightRegulation.Value);
            }
            else
            {
                dt.Rows.Add(
                grp.OccupancyMode.Value,
                grp.DaylightOverride.Value,
                grp.DaylightSwitching.Value,
                grp.DaylightRegulation.Value,
                grp.DaylightOffset.Value);
            }
        }


        return dt;
    }

    /// <summary>
    /// Builds one script parameter object per group in model order, always including
    /// ActivateDaylightRegulation, even in reduced mode where the file table omits it.
    /// </summary>
    private List<FeatureActiLume.Scripts.ActiLumeModeGroupData> GroupValuesToParameters()
    {
        List<FeatureActiLume.Scripts.ActiLumeModeGroupData> groupValues = new List<FeatureActiLume.Scripts.ActiLumeModeGroupData>();
        foreach(var grp in Model.GroupData.Parameters)
        {
            FeatureActiLume.Scripts.ActiLumeModeGroupData parameters = new FeatureActiLume.Scripts.ActiLumeModeGroupData();
            parameters.OccupancyMode = grp.OccupancyMode.Value;
            parameters.DaylightSwitching = grp.DaylightSwitching.Value;
            parameters.DaylightRegulation = grp.DaylightRegulation.Value;
            parameters.DaylightOverride = grp.DaylightOverride.Value;
            parameters.DaylightOffset = grp.DaylightOffset.Value;
            parameters.ActivateDaylightRegulation = grp.ActivateDaylightRegulation.Value;

            groupValues.Add(parameters);
        }
        return groupValues;
    }

    /// <summary>
    /// Writes a single int column with one row per link parameter in container order; loaders read
    /// column 0 by position, so the column name is not relied on when loading.
    /// </summary>
    private DataTable LinkValuesToTable(ContainerParameter<Parameter<int>> linkValues)
    {
        DataTable dt = new DataTable();

        dt.Columns.Add("Level", typeof(int));
        

        foreach (Parameter<int> value in linkValues.Parameters)
        {
            dt.Rows.Add((int)value.Value);
        }

        return dt;
    }

    /// <summary>
    /// Projects the link values into a list in container order for the script.
    /// </summary>
    private List<int> LinkValuesToParameters (ContainerParameter<Parameter<int>> linkValues)
    {
        return linkValues.Parameters.Select(value => value.Value).ToList();
    }

    /// <summary>
    /// Assigns rows to parameters by index from 0, unboxing column 0 as int, so that column must
    /// hold non-null ints. Fewer rows than parameters leave the rest unchanged, and the row count
    /// must not exceed the parameter count.
    /// </summary>
    private void ModeBasedLinkValuesFromTable(DataTable linkValues, ActiLumeModeViewModelData model)
    {
        int i = 0;
        foreach (DataRow row in linkValues.Rows)
        {
            model.ModeBasedLinkingValues.Parameters[i].Value = (int)row[0];
            i = i + 1;
        }
    }

    /// <summary>
    /// Same index-by-row scheme as ModeBasedLinkValuesFromTable, filling the group-based container;
    /// the row count must not exceed its parameter count.
    /// </summary>
    private void GroupBasedLinkValuesFromTable(DataTable linkValues, ActiLumeModeViewModelData model)
    {
        int i = 0;
        foreach (DataRow row in linkValues.Rows)
        {
            model.GroupBasedLinkingValues.Parameters[i].Value = (int)row[0];
            i = i + 1;
        }
    }

    /// <summary>
    /// Reads row 0 of the GeneralValues item, so the table needs at least one row; Field&lt;int&gt;
    /// throws on a missing column or a null cell.
    /// </summary>
    private void GeneralValuesFromTable(ActiLumeModeViewModelData tempModel, FeatureData data)
    {
        FeatureItemData fdata = data.ItemData[FeatureSet.ActiLumeMode.GeneralValues];

        tempModel.HoldTimer.Value = fdata.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeMode.HoldTimer);

        tempModel.SmartTimer.Value = fdata.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeMode.SmartTimer);

        tempModel.ProlongTimer.Value = fdata.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeMode.ProlongTimer);

        tempModel.ProlongTimeBackgroundLevel.Value = fdata.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeMode.ProlongTimeBackgroundLevel);

        tempModel.LightStatus.Value = fdata.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeMode.LightStatusOnPowerUp);

        // The three full-mode values are read only when the model is in full mode and the column
        // exists, so a reduced-mode file loaded into a full-mode model keeps the cloned grace and
        // retention values.
        if (tempModel.FullFunctionality)
        {
            if (fdata.FeatureData.Columns.Contains(FeatureSet.ActiLumeMode.GraceTimer))
            {
                tempModel.GraceTimer.Value = fdata.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeMode.GraceTimer);
            }

            if (fdata.FeatureData.Columns.Contains(FeatureSet.ActiLumeMode.GraceFading))
            {
                tempModel.GraceFading.Value = fdata.FeatureData.Rows[0].Field<bool>(FeatureSet.ActiLumeMode.GraceFading);
            }

            if (fdata.FeatureData.Columns.Contains(FeatureSet.ActiLumeMode.RetentionTime))
            {
                tempModel.RetentionTime.Value = fdata.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeMode.RetentionTime);
            }
        }
    }

    /// <summary>
    /// Walks rows and groups in step up to the smaller count: with 3 rows and 4 groups, groups 0 to
    /// 2 are overwritten and group 3 keeps its cloned values, while extra rows are ignored.
    /// </summary>
    private void GroupValuesFromTable(ActiLumeModeViewModelData tempModel, FeatureData data)
    {

        FeatureItemData groupData = data.ItemData[FeatureSet.ActiLumeMode.GroupValues];
        for (int i = 0; i < groupData.FeatureData.Rows.Count && i < tempModel.GroupData.Parameters.Count; i++)
        {
            tempModel.GroupData.Parameters[i].OccupancyMode.Value = groupData.FeatureData.Rows[i].Field<int>(FeatureSet.ActiLumeMode.GroupOccupancyMode);

            tempModel.GroupData.Parameters[i].DaylightSwitching.Value = groupData.FeatureData.Rows[i].Field<bool>(FeatureSet.ActiLumeMode.GroupDaylightSwitching);

            tempModel.GroupData.Parameters[i].DaylightRegulation.Value = groupData.FeatureData.Rows[i].Field<bool>(FeatureSet.ActiLumeMode.GroupDaylightRegulation);

            tempModel.GroupData.Parameters[i].DaylightOverride.Value = groupData.FeatureData.Rows[i].Field<bool>(FeatureSet.ActiLumeMode.GroupDaylightOverride);

            tempModel.GroupData.Parameters[i].DaylightOffset.Value = groupData.FeatureData.Rows[i].Field<int>(FeatureSet.ActiLumeMode.GroupDaylightOffset);

            // ActivateDaylightRegulation is taken only in full mode and only if the column was
            // saved, matching the optional column in GroupValuesToTable.
            if (tempModel.FullFunctionality)
            {
                if (groupData.FeatureData.Columns.Contains(FeatureSet.ActiLumeMode.GroupActivateDaylightRegulation))
                {
                    tempModel.GroupData.Parameters[i].ActivateDaylightRegulation.Value = groupData.FeatureData.Rows[i].Field<bool>(FeatureSet.ActiLumeMode.GroupActivateDaylightRegulation);
                }
            }
        }
    }
    #endregion Private Methods
}
