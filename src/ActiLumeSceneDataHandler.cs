/*
 * Converts the scene's per-group settings (dim level, daylight enable, daylight override) to and
 * from a DataTable for saving and loading files, and hands them to the scene script for reading,
 * writing and resetting the device. GetFeatureData builds a single-item FeatureData from Model.
 * SetFeatureData fills a validated clone of Model from a loaded table and returns it. Device read,
 * write and reset calls are queued through ExecuteReadWriteFunction. Data received from the device
 * is routed into TempModel. CreateGroupsDataTable and SetGroupData share the column names that
 * make up the table layout.
 */
using FeatureActiLume.Scripts;
using FeatureActiLume.ViewModel;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts;
using System;
using System.Collections.Generic;
using System.Data;
using Utility;

class ActiLumeSceneDataHandler : FeatureDataHandlerBase, IFileDataHandler
{
    public ActiLumeSceneDataHandler(ActiLumeSceneViewModel viewModel)
        : base(viewModel, FeatureSet.ActiLumeScene)
    { }

    private ActiLumeSceneViewModelData Model
    { get { return (ActiLumeSceneViewModelData)base.Model; } }

    private ActiLumeSceneViewModelData TempModel
    { get { return (ActiLumeSceneViewModelData)base.TempModel; } }

    public bool IsDataValidForSaving()
    { return Model.IsValid; }

    public FeatureData GetFeatureData(bool allowSaving)
    {
        // The result is created before validation, so an invalid model still yields FeatureData
        // with its id, extension and version but no item data.
        FeatureData result = new FeatureData(FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);

        if (!Model.IsValid)
        {
            string error = String.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, FeatureId);
            InvokeErrorMessage(error, null);
            return result;
        }

        FeatureItemData itemData = new FeatureItemData();
        // The item is keyed by the scene Values name. SetFeatureData looks up the same key, so
        // changing it here breaks loading of saved files.
        itemData.ItemName = FeatureSet.ActiLumeScene.Values;
        itemData.FeatureData = CreateGroupsDataTable();

        result.ItemData.Add(itemData.ItemName, itemData);

        return result;
    }

    public FeatureGenerics.ViewModel.FeatureViewModel SetFeatureData(
        FeatureData data,
        bool allowLoadingEnabled,
        bool allowLoadingConfiguration)
    {
        // When the key is missing, the error is reported and null is returned instead of a view
        // model.
        if (!data.ItemData.ContainsKey(FeatureSet.ActiLumeScene.Values))
        {
            string error = String.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, FeatureId);
            InvokeErrorMessage(error, null);
            return null;
        }

        FeatureItemData itemData = data.ItemData[FeatureSet.ActiLumeScene.Values];

        // Loaded values go into a clone, so Model stays unchanged until the caller adopts the
        // returned data. Validate then sets the clone's validity from the loaded values.
        ActiLumeSceneViewModelData newData = (ActiLumeSceneViewModelData)Model.Clone();

        SetGroupData(itemData.FeatureData, newData);

        newData.Validate();

        return newData;
    }

    public override void ResetConfiguration()
    {
        ActiLumeSceneFeature sceneScript = (ActiLumeSceneFeature)Script;

        ExecuteReadWriteFunction(() =>
        {
            // Reset sends a scene command through WriteNode rather than writing the stored group
            // values.
            sceneScript.QueueSceneCommand(Model.Scene, WriteNode);
        }, FeatureSet.ActiLumeScene.Values);
    }

    public override void ReadConfiguration()
    {
        ActiLumeSceneFeature sceneScript = (ActiLumeSceneFeature)Script;
        ExecuteReadWriteFunction(() =>
        {
            sceneScript.QueueSceneSetup(Model.Scene, ReadNode);
        }, FeatureSet.ActiLumeScene.Values);
    }

    public override void WriteConfiguration()
    {
        ActiLumeSceneFeature sceneScript = (ActiLumeSceneFeature)Script;
        ExecuteReadWriteFunction(() =>
        {
            sceneScript.QueueSceneDataWrites(CreateGroupsData(), Model.Scene, WriteNode);
        }, FeatureSet.ActiLumeScene.Values);
    }

    public override void HandleFeatureDataReceived(string featureName)
    {
        // Data is fetched for any feature name, but only the scene Values table is applied, and it
        // goes into TempModel rather than Model.
        DataTable groupData = Script.GetData(featureName);
        if (featureName == FeatureSet.ActiLumeScene.Values)
        {
            SetGroupData(groupData, TempModel);
        }
    }

    #region Private Methods

    private DataTable CreateGroupsDataTable()
    {
        DataTable result = new DataTable();

        // Column names and order must match the Field lookups in SetGroupData.
        result.Columns.Add(FeatureSet.ActiLumeScene.GroupDimLevel, typeof(int));
        result.Columns.Add(FeatureSet.ActiLumeScene.GroupEnableDaylight, typeof(bool));
        result.Columns.Add(FeatureSet.ActiLumeScene.GroupOverrideDaylight, typeof(bool));

        // With full functionality every group parameter is saved. Otherwise only the count from
        // ResourceLoader.GetInt(8) is saved; for example, if that returns 4, only rows for
        // parameters 0 to 3 are written.
        int groupsCount = Model.FullFunctionality ? Model.GroupData.Parameters.Count : ResourceLoader.GetInt(8);

        for (int i = 0; i < groupsCount; i++)
        {
            result.Rows.Add(Model.GroupData.Parameters[i].DimLevel.Value,
                            Model.GroupData.Parameters[i].EnableDaylight.Value,
                            Model.GroupData.Parameters[i].OverrideDaylight.Value);
        }

        return result;
    }

    private List<ActiLumeSceneData> CreateGroupsData()
    {
        List<ActiLumeSceneData> result = new List<ActiLumeSceneData>();

        // Unlike the file table, the device write list includes every group parameter, whatever
        // the FullFunctionality setting.
        foreach (ActiLumeSceneGroupData groupData in Model.GroupData.Parameters)
        {
            ActiLumeSceneData addGroupData = new ActiLumeSceneData()
            {
                DimLevel = groupData.DimLevel.Value,
                EnableDaylight = groupData.EnableDaylight.Value,
                OverrideDaylight = groupData.OverrideDaylight.Value,
            };

            result.Add(addGroupData);
        }

        return result;
    }

    private void SetGroupData(DataTable groupData, ActiLumeSceneViewModelData model)
    {
        // Row i maps to parameter i. The bound is recomputed on each pass, and the
        // FullFunctionality flag is read from Model even when another model is being filled.
        for (int i = 0; i < (Model.FullFunctionality ? groupData.Rows.Count : ResourceLoader.GetInt(8)); i++)
        {
            model.GroupData.Parameters[i].DimLevel.Value = groupData.Rows[i].Field<int>(FeatureSet.ActiLumeScene.GroupDimLevel);
            model.GroupData.Parameters[i].EnableDaylight.Value = groupData.Rows[i].Field<bool>(FeatureSet.ActiLumeScene.GroupEnableDaylight);
            model.GroupData.Parameters[i].OverrideDaylight.Value = groupData.Rows[i].Field<bool>(FeatureSet.ActiLumeScene.GroupOverrideDaylight);
        }
    }
    #endregion
}
