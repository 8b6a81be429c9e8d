using System.Collections.Generic;
using FeatureActiLume.Scripts;
using FeatureActiLume.ViewModel;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using Utility;
using System.Data;

internal class ActiLumeWiredSceneDataHandler : FeatureDataHandlerBase, IFileDataHandler
{
    /// <summary>
    /// Both casts assume the base was given data of this type; any other model type throws on first
    /// access.
    /// </summary>
    private ActiLumeWiredSceneViewModelData Data { get { return (ActiLumeWiredSceneViewModelData)Model; } }
    private ActiLumeWiredSceneViewModelData TempData { get { return (ActiLumeWiredSceneViewModelData)TempModel; } }

    public ActiLumeWiredSceneDataHandler(ActiLumeWiredSceneViewModel viewModel)
        : base(viewModel, FeatureSet.ActiLumeWiredScene)
    {
    }

    #region IFileDataHandler implementation

    /// <summary>
    /// Used to determine if the feature is currently in a state where its data is valid for saving
    /// </summary>
    /// <returns><c>true</c>, if the data is valid for saving, false otherwise.</returns>
    public bool IsDataValidForSaving()
    {
        return Model.IsValid;
    }

    /// <summary>
    /// Gets the data of the feature in XML format. This can be used for storage purposes.
    /// </summary>
    /// <returns>An FeatureData instance that represent the feature.</returns>
    /// <param name="allowSaving">Determines if the feature is allowed to do saving. Set to FALSE when saving is not allowed.</param>
    public FeatureData GetFeatureData(bool allowSaving)
    {
        //Validate the data first.
        if (!Model.IsValid)
        {
            InvokeErrorMessage(string.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, FeatureId));
            // Returns an empty FeatureData with no item entries, so invalid data is never written
            // as the Values item.
            return new FeatureData(FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);
        }

        var groupDataTable = GetGroupData();

        var featureItemData = new FeatureItemData();

        var featureData = new FeatureData(FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);

        featureItemData.ItemName = FeatureSet.ActiLumeWiredScene.Values;

        featureItemData.FeatureData = groupDataTable;

        featureData.ItemData.Add(featureItemData.ItemName, featureItemData);

        return featureData;
    }

    /// <summary>
    /// Sets the state of the feature through the XML data that was read from file. The ViewModelBase is
    /// also returned to allow the feature subsystem to do proper updating if needed.
    /// </summary>
    /// <returns>The feature data.</returns>
    /// <param name="data">the data in XML format.</param>
    /// <param name="allowLoadingEnabled">Determines if feature is allowed to do enable loading. Set to FALSE when loading is not allowed.</param>
    /// <param name="allowLoadingConfiguration">Determines if feature configuration is allowed to do loading. Set to FALSE when loading configuration is not allowed.</param>
    public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
    {
        //Get the feature item data.
        if (!data.ItemData.ContainsKey(FeatureSet.ActiLumeWiredScene.Values))
        {
            InvokeErrorMessage(string.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, FeatureId));
            // Null tells the caller nothing was loaded; TempModel is left as it was.
            return null;
        }

        //Clone our feature data into our temp model first.
        TempModel = (FeatureViewModelData)Model.Clone();

        var featureItemData = data.ItemData[FeatureSet.ActiLumeWiredScene.Values];

        //Clone our feature view model data since we don't want to expose our Model.
        TempData.Validate();

        // Groups with no matching row keep the values cloned from Model, so a short table updates
        // only its leading groups.
        GetGroupData(featureItemData.FeatureData, TempData);

        //Finally set the data and return our view model.
        return TempData;
    }

    #endregion IFileDataHandler implementation

    #region IConfigurationDataHandler

    /// <summary>
    /// Requests the feature to reset it's configuration.
    /// </summary>
    public override void ResetConfiguration()
    {
        // Reset does not clear local values; it asks the device to recall the stored scene with
        // the write node.
        ExecuteReadWriteFunction(() =>
        {
            //Tell the device to recall our scene.
            ((ActiLumeWiredSceneFeature)Script).QueueSceneRecall(Data.Scene, WriteNode);
        }, FeatureSet.ActiLumeWiredScene.Values);
    }

    /// <summary>
    /// Requests the feature to read it's configuration. Note: This function will call
    /// SendFeatureDataReceivedEvent when complete.
    /// </summary>
    public override void ReadConfiguration()
    {
        ExecuteReadWriteFunction(() =>
        {
            //Tell the device to read our scene settings.
            ((ActiLumeWiredSceneFeature)Script).QueueChannelSettings(Data.Scene, ReadNode);
        }, FeatureSet.ActiLumeWiredScene.Values);
    }

    /// <summary>
    /// Requests the feature to write it's configuration.
    /// </summary>
    public override void WriteConfiguration()
    {
        ExecuteReadWriteFunction(() =>
        {
            //Tell the device to write our scene data.
            ((ActiLumeWiredSceneFeature)Script).QueueSceneDataWrites(GetDbConvertedGroupData(), Data.Scene, WriteNode);
        }, FeatureSet.ActiLumeWiredScene.Values);
    }

    #endregion IConfigurationDataHandler

    #region FeatureDataHandlerBase Overrides

    /// <summary>
    /// Handles the new feature data received event.
    /// </summary>
    /// <param name="featureName">Feature name.</param>
    public override void HandleFeatureDataReceived(string featureName)
    {
        var data = Script.GetData(featureName);

        if (featureName == FeatureSet.ActiLumeWiredScene.Values)
        {
            // Device readings go into TempData, not Model, so the read result stays separate until
            // the caller applies it.
            GetGroupData(data, TempData);
        }
    }

    #endregion FeatureDataHandlerBase Overrides

    #region Helper Functions

    /// <summary>
    /// Return groups data table from view model data.
    /// </summary>
    /// <returns></returns>
    DataTable GetGroupData()
    {
        DataTable groupDataTable = new DataTable();
        groupDataTable.Columns.Add(FeatureSet.ActiLumeWiredScene.GroupDimBehavior, typeof(int));
        groupDataTable.Columns.Add(FeatureSet.ActiLumeWiredScene.GroupDimLevel, typeof(int));

        // Without full functionality the table keeps its two columns but gets no rows, so the
        // saved file records no group settings.
        var groupDataCount = Data.FullFunctionality ? Data.GroupData.Parameters.Count : 0;
        for (int i = 0; i < groupDataCount; ++i)
        {
            var groupData = Data.GroupData.Parameters[i];
            groupDataTable.Rows.Add(groupData.DimBehavior.Value, groupData.DimLevel.Value);
        }

        return groupDataTable;
    }

    /// <summary>
    /// Return group data model converted collection from db.
    /// </summary>
    /// <returns></returns>
    List<ActiLumeWiredSceneData> GetDbConvertedGroupData()
    {
        List<ActiLumeWiredSceneData> dataSource = new List<ActiLumeWiredSceneData>();

        // Unlike the save path, this ignores FullFunctionality and always sends every group to the
        // device.
        foreach (var eachGroup in Data.GroupData.Parameters)
        {
            var sceneData = new ActiLumeWiredSceneData();
            {
                sceneData.Level = eachGroup.DimLevel.Value;
                // The level and behaviour pair is kept per group, in list order.
                sceneData.DimBehavior = eachGroup.DimBehavior.Value;
            };
            dataSource.Add(sceneData);
        }

        return dataSource;
    }

    /// <summary>
    /// Get group data collection/source.
    /// </summary>
    /// <param name="groupData">Group data.</param>
    /// <param name="model">Model view.</param>
    void GetGroupData(DataTable groupData, ActiLumeWiredSceneViewModelData model)
    {
        //Group data has items.
        var numberOfGroups = Data.FullFunctionality ? groupData.Rows.Count : 0;

        // Writes row i into parameter i by position, so the table's row order must match the group
        // order; a table with more rows than the model has groups will throw on the index.
        for (int i = 0; i < numberOfGroups; ++i)
        {
            // Field<int> expects both columns to hold non-null ints; a DBNull cell or a column
            // missing from the table throws here.
            model.GroupData.Parameters[i].DimBehavior.Value = groupData.Rows[i].Field<int>(FeatureSet.ActiLumeWiredScene.GroupDimBehavior);
            model.GroupData.Parameters[i].DimLevel.Value = groupData.Rows[i].Field<int>(FeatureSet.ActiLumeWiredScene.GroupDimLevel);
        }
    }

    #endregion Helper Functions
}
