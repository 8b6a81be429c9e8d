/*
 * Moves the ActiLume wired-mode settings between the view model, DataTables used for file save and
 * load, and script commands that reset, read or write a device. Settings are split into four
 * sections, each named by an ActiLumeWiredMode key: general values, per-group values, group-based
 * linking and mode-based linking. The two linking sections are handled only when the model reports
 * the matching capability, and mode-based linking also needs FullFunctionality. Device reads are
 * queued here, and their results arrive later through HandleFeatureDataReceived, which fills
 * TempModel. File loads fill a clone of Model instead. A prolong time of "infinite" is stored on
 * the device and in files as the value 255.
 */
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FeatureActiLume.Scripts;
using FeatureActiLume.ViewModel;
using Utility;
using static Utility.FeatureSet;
using static System.Data.DataRowExtensions;
using static FeatureGenerics.FeatureGenericStrings;
namespace FeatureActiLume.DataHandler
{
    /// <summary>
    /// Handler for the ActiLumeWiredMode feature. Model holds the settings being edited, while
    /// TempModel is the target for values read back from the device.
    /// </summary>
    class WiredModeDataHandler : FeatureDataHandlerBase, IFileDataHandler
    {
        /// <summary>
        /// Typed views of the base models; the casts throw InvalidCastException if the base holds a
        /// model of another type.
        /// </summary>
        ActiLumeWiredModeViewModelData Model => (ActiLumeWiredModeViewModelData)base.Model;
        ActiLumeWiredModeViewModelData TempModel => (ActiLumeWiredModeViewModelData)base.TempModel;

        /// <summary>
        /// Encodes the infinite prolong time in both directions. On output, an infinite flag set to
        /// true gives 255 whatever ProlongTimer holds, so ProlongTimer 30 with the flag false gives
        /// 30. On input, 255 sets the flag and resets ProlongTimer to 0.
        /// </summary>
        private const int PROLONG_TIME_INFINITE_VALUE = 255;

        public WiredModeDataHandler(ActiLumeWiredModeViewModel viewModel)
            : base(viewModel, Utility.FeatureSet.ActiLumeWiredMode)
        { }

        /// <summary>
        /// Reports the validity flag as it currently stands; it does not run Validate again.
        /// </summary>
        public bool IsDataValidForSaving()
        {
            return Model.IsValid;
        }

        /// <summary>
        /// Builds the file form of the current Model, one FeatureItemData per section, keyed by the
        /// same names that SetFeatureData looks up.
        /// </summary>
        public FeatureData GetFeatureData(bool allowSaving)
        {
            ActiLumeWiredModeViewModel setting = (ActiLumeWiredModeViewModel)base.Model;

            // Created before the validity check, so the error path still returns the feature id,
            // extension and version, just with an empty ItemData.
            FeatureData featureData = new FeatureData(base.FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);

            if (!Model.IsValid)
            {
                InvokeErrorMessage(Strings.Error_CannotSaveDataIsNotValid);
                return featureData;
            }

            featureData.ItemData.Add(
                ActiLumeWiredMode.GeneralValues,
                new FeatureItemData 
                { 
                    ItemName = ActiLumeWiredMode.GeneralValues,
                    FeatureData = CreateGeneralValuesDataTable()
                });

            featureData.ItemData.Add(
                ActiLumeWiredMode.GroupValues,
                new FeatureItemData 
                { 
                    ItemName = ActiLumeWiredMode.GroupValues,
                    FeatureData = CreateGroupValueDataTable()
                });

            featureData.ItemData.Add(
                ActiLumeWiredMode.GroupBasedLinking,
                new FeatureItemData 
                { 
                    ItemName = ActiLumeWiredMode.GroupBasedLinking, 
                    FeatureData = CreateGroupBasedLinkingTable(setting.GroupBasedLinkingValues)
                });

            // Mode-based linking reuses the single-column table builder used for group-based
            // linking, and is saved only when FullFunctionality is set.
            if (setting.FullFunctionality)
                featureData.ItemData.Add(
                    ActiLumeWiredMode.ModeBasedLinking,
                    new FeatureItemData 
                    { 
                        ItemName = ActiLumeWiredMode.ModeBasedLinking,
                        FeatureData = CreateGroupBasedLinkingTable(setting.ModeBasedLinkingValues)
                    });

            return featureData;
        }

        /// <summary>
        /// Loads file data into a clone of Model, so Model itself is not changed by this call. It
        /// returns null, after reporting an error, if the general or group section is missing. The
        /// linking sections are optional and are skipped without error when absent. The clone is
        /// validated before it is returned, so the caller can check IsValid.
        /// </summary>
        public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
        {
            if (!data.ItemData.ContainsKey(ActiLumeWiredMode.GeneralValues) || !data.ItemData.ContainsKey(ActiLumeWiredMode.GroupValues))
            {
                InvokeErrorMessage(string.Format(DataHandler_Error_FeatureDataIsInvalid, base.FeatureId));
                return null;
            }

            ActiLumeWiredModeViewModelData subModel = (ActiLumeWiredModeViewModelData)base.Model.Clone();

            FeatureItemData generalData = data.ItemData[ActiLumeWiredMode.GeneralValues];
            SetGeneralValues(generalData.FeatureData, subModel);

            FeatureItemData groupData = data.ItemData[ActiLumeWiredMode.GroupValues];
            SetGroupValues(groupData.FeatureData, subModel);

            // Whether linking is supported is taken from the current Model, not from the loaded
            // data.
            if(Model.HasGroupBasedLinking)
            {
                if (data.ItemData.ContainsKey(ActiLumeWiredMode.GroupBasedLinking))
                {
                    FeatureItemData groupLinkData = data.ItemData[ActiLumeWiredMode.GroupBasedLinking];
                    SetGroupBasedLinkingValues(groupLinkData.FeatureData, subModel);
                }
            }

            if(subModel.FullFunctionality && Model.HasModeBasedLinking)
            {
                if (data.ItemData.ContainsKey(ActiLumeWiredMode.ModeBasedLinking))
                {
                    FeatureItemData modeLinkData = data.ItemData[ActiLumeWiredMode.ModeBasedLinking];
                    SetModeBasedLinkingValues(modeLinkData.FeatureData, subModel);
                }
            }

            subModel.Validate();
            return subModel;
        }

        /// <summary>
        /// Queues a reset command per section for the current mode on WriteNode. The section name
        /// passed with each call labels that operation, and the linking sections use the same
        /// conditions as reading and writing.
        /// </summary>
        public override void ResetConfiguration()
        {
            var modeScript = (ActiLumeWiredModeScript)Script;

            ExecuteReadWriteFunction(() => modeScript.QueueModeSettingsCommand(Model.Mode, WriteNode),
                ActiLumeWiredMode.GeneralValues);

            ExecuteReadWriteFunction(() => modeScript.QueueChannelSettingsCommand(Model.Mode, WriteNode),
                ActiLumeWiredMode.GroupValues);

            if(Model.HasGroupBasedLinking)
                ExecuteReadWriteFunction(() => modeScript.QueueGroupLinkingCommand(Model.Mode, WriteNode),
                    ActiLumeWiredMode.GroupBasedLinking);

            if (Model.FullFunctionality && Model.HasModeBasedLinking)
                ExecuteReadWriteFunction(() => modeScript.QueueModeLinkingCommand(Model.Mode, WriteNode),
                    ActiLumeWiredMode.ModeBasedLinking);
        }

        /// <summary>
        /// Queues reads for each section. ReadNode receives the results, and
        /// HandleFeatureDataReceived later copies them into TempModel.
        /// </summary>
        public override void ReadConfiguration()
        {
            var modeScript = (ActiLumeWiredModeScript)Script;
            // Either 4 or 5, and passed to the channel read so the script knows how many group
            // entries to fetch.
            var numberOfGroups = GetNumberOfGroups(Model);

            // Results come back through HandleFeatureDataReceived into TempModel.
            ExecuteReadWriteFunction(() => modeScript.QueueModeSettingsRead(Model.Mode, ReadNode),
                ActiLumeWiredMode.GeneralValues);

            ExecuteReadWriteFunction(() => modeScript.QueueChannelSettingsRead(Model.Mode, numberOfGroups, ReadNode),
                ActiLumeWiredMode.GroupValues);

            if (Model.HasGroupBasedLinking)
                ExecuteReadWriteFunction(() => modeScript.QueueGroupLinkingRead(Model.Mode, ReadNode),
                    ActiLumeWiredMode.GroupBasedLinking);

            if (Model.FullFunctionality && Model.HasModeBasedLinking)
                ExecuteReadWriteFunction(() => modeScript.QueueModeLinkingRead(Model.Mode, ReadNode),
                    ActiLumeWiredMode.ModeBasedLinking);
        }

        /// <summary>
        /// Converts Model into the script's data structures and queues one write per section, under
        /// the same capability conditions as ReadConfiguration.
        /// </summary>
        public override void WriteConfiguration()
        {
            var modeScript = (ActiLumeWiredModeScript)Script;
            var numberOfGroups = GetNumberOfGroups(Model);

            ExecuteReadWriteFunction(
                () => modeScript.QueueGeneralDataWrite(ConvertGeneralData(), Model.Mode, WriteNode), 
                ActiLumeWiredMode.GeneralValues);

            ExecuteReadWriteFunction(
                () => modeScript.QueueGroupDataWrite(ConvertGroupData(), Model.Mode, numberOfGroups, WriteNode), 
                ActiLumeWiredMode.GroupValues);

            if (Model.HasGroupBasedLinking)
                ExecuteReadWriteFunction(
                    () => modeScript.QueueGroupBasedLinkingWrite(CreateGroupLinkingData(Model.GroupBasedLinkingValues), 
                    Model.Mode, WriteNode), 
                    ActiLumeWiredMode.GroupBasedLinking);

            if (Model.FullFunctionality && Model.HasModeBasedLinking)
                ExecuteReadWriteFunction(
                    () => modeScript.QueueModeBasedLinkingWrite(CreateGroupLinkingData(Model.ModeBasedLinkingValues), 
                    Model.Mode, WriteNode), 
                    ActiLumeWiredMode.ModeBasedLinking);
        }

        /// <summary>
        /// Dispatches a received section to its parser by name, filling TempModel. A name matching
        /// none of the four sections is ignored.
        /// </summary>
        public override void HandleFeatureDataReceived(string featureName)
        {
            DataTable data = Script.GetData(featureName);

            if (featureName == ActiLumeWiredMode.GeneralValues)
                SetGeneralValues(data, TempModel);

            else if (featureName == ActiLumeWiredMode.GroupValues)
                SetGroupValues(data, TempModel);

            else if (featureName == ActiLumeWiredMode.GroupBasedLinking)
                SetGroupBasedLinkingValues(data, TempModel);

            else if (featureName == ActiLumeWiredMode.ModeBasedLinking)
                SetModeBasedLinkingValues(data, TempModel);
        }

        /// <summary>
        /// Builds the script-side general settings. The grace and retention fields are assigned
        /// only with FullFunctionality; otherwise they keep whatever ActiLumeWiredModeGeneralData
        /// initialises them to.
        /// </summary>
        private ActiLumeWiredModeGeneralData ConvertGeneralData()
        {
            var generalSettings = new ActiLumeWiredModeGeneralData
            {
                HoldTimer = Model.HoldTimer.Value,

                ProlongTimer = Model.ProlongTimeInfinite.Value ? PROLONG_TIME_INFINITE_VALUE : Model.ProlongTimer.Value,

                SmartTimer = Model.SmartTimer.Value,

                LightStatus = Model.LightStatus.Value,

                BackgroundLevel = Model.BackgroundLevel.Value,

                DwellTime = Model.DwellTime.Value,

                CalibratedSetpoint = Model.CalibratedSetpoint.Value,

                DaylightRegulationCutoff = Model.DaylightRegulationCutoff.Value
            };

            if(Model.FullFunctionality)
            {
                generalSettings.GraceTimer = Model.GraceTimer.Value;

                generalSettings.GraceFading = Model.GraceFading.Value;

                generalSettings.RetentionTime = Model.RetentionTime.Value;
            }

            return generalSettings;
        }

        /// <summary>
        /// Builds a single-row table named after the general section, with 8 columns, or 11 with
        /// FullFunctionality. Rows.Add is positional, so the value order in each Rows.Add call must
        /// match the column order above it.
        /// </summary>
        private DataTable CreateGeneralValuesDataTable()
        {
            DataTable result = new DataTable(ActiLumeWiredMode.GeneralValues);

            result.Columns.Add(ActiLumeWiredMode.HoldTimer, typeof(int));
            result.Columns.Add(ActiLumeWiredMode.ProlongTimer, typeof(int));
            result.Columns.Add(ActiLumeWiredMode.SmartTimer, typeof(int));
            result.Columns.Add(ActiLumeWiredMode.LightStatusOnPowerUp, typeof(int));
            result.Columns.Add(ActiLumeWiredMode.BackgroundLevel, typeof(int));
            result.Columns.Add(ActiLumeWiredMode.DwellTime, typeof(int));
            result.Columns.Add(ActiLumeWiredMode.CalibratedSetpoint, typeof(int));
            // Stored as byte, matching the Field<byte> read in SetGeneralValues. A different
            // column type would make that read throw.
            result.Columns.Add(ActiLumeWiredMode.DaylightRegulationCutoff, typeof(byte));

            if(Model.FullFunctionality)
            {
                result.Columns.Add(ActiLumeWiredMode.GraceTimer, typeof(int));
                result.Columns.Add(ActiLumeWiredMode.GraceFading, typeof(bool));
                result.Columns.Add(ActiLumeWiredMode.RetentionTime, typeof(int));

                result.Rows.Add(
                    Model.HoldTimer.Value,
                    Model.ProlongTimeInfinite.Value ? PROLONG_TIME_INFINITE_VALUE : Model.ProlongTimer.Value,
                    Model.SmartTimer.Value,
                    Model.LightStatus.Value,
                    Model.BackgroundLevel.Value,
                    Model.DwellTime.Value,
                    Model.CalibratedSetpoint.Value,
                    Model.DaylightRegulationCutoff.Value,
                    Model.GraceTimer.Value,
                    Model.GraceFading.Value,
                    Model.RetentionTime.Value);
            }
            else
            {
                result.Rows.Add(
                    Model.HoldTimer.Value,
                    Model.ProlongTimeInfinite.Value ? PROLONG_TIME_INFINITE_VALUE : Model.ProlongTimer.Value,
                    Model.SmartTimer.Value,
                    Model.LightStatus.Value,
                    Model.BackgroundLevel.Value,
                    Model.DwellTime.Value,
                    Model.CalibratedSetpoint.Value,
                    Model.DaylightRegulationCutoff.Value);
            }

            return result;
        }

        /// <summary>
        /// One row per group, in Parameters order. SetGroupValues maps row i back to Parameters[i]
        /// and reads the columns by name.
        /// </summary>
        private DataTable CreateGroupValueDataTable()
        {
            DataTable result = new DataTable();

            result.Columns.Add(ActiLumeWiredMode.GroupOccupancyMode, typeof(int));
            result.Columns.Add(ActiLumeWiredMode.GroupDaylightOverride, typeof(bool));
            result.Columns.Add(ActiLumeWiredMode.GroupDaylightSwitching, typeof(bool));
            result.Columns.Add(ActiLumeWiredMode.GroupDaylightRegulation, typeof(bool));
            result.Columns.Add(ActiLumeWiredMode.GroupDaylightOffset, typeof(int));
            result.Columns.Add(ActiLumeWiredMode.GroupLocalOccupancySwitchOnLevel, typeof(int));

            foreach (FeatureActiLume.ViewModel.ActiLumeWiredModeGroupData parameter in Model.GroupData.Parameters)
            {
                result.Rows.Add(
                    parameter.OccupancyMode.Value,
                    parameter.DaylightOverride.Value,
                    parameter.DaylightSwitching.Value,
                    parameter.DaylightRegulation.Value,
                    parameter.DaylightOffset.Value,
                    parameter.SwitchOnLevel.Value);
            }

            return result;
        }

        /// <summary>
        /// Copies the same per-group values into the script's type. Two types share the simple name
        /// ActiLumeWiredModeGroupData, so both are written fully qualified.
        /// </summary>
        private List<FeatureActiLume.Scripts.ActiLumeWiredModeGroupData> ConvertGroupData()
        {
            var result = new List<FeatureActiLume.Scripts.ActiLumeWiredModeGroupData>();

            foreach (FeatureActiLume.ViewModel.ActiLumeWiredModeGroupData parameter in Model.GroupData.Parameters)
            {
                result.Add(new FeatureActiLume.Scripts.ActiLumeWiredModeGroupData
                    {
                        OccupancyMode = parameter.OccupancyMode.Value,
                        DaylightOffset = parameter.DaylightOffset.Value,
                        DaylightSwitching = parameter.DaylightSwitching.Value,
                        DaylightOverride = parameter.DaylightOverride.Value,
                        DaylightRegulation = parameter.DaylightRegulation.Value,
                        SwitchOnLevel = parameter.SwitchOnLevel.Value
                    });
            }

            return result;
        }

        /// <summary>
        /// Reads only row 0. An empty table makes Rows[0] throw, a missing column throws
        /// ArgumentException, and a DBNull or wrongly typed cell makes Field&lt;T&gt; throw
        /// InvalidCastException.
        /// </summary>
        private void SetGeneralValues(DataTable generalData, ActiLumeWiredModeViewModelData model)
        {
            model.HoldTimer.Value = generalData.Rows[0].Field<int>(ActiLumeWiredMode.HoldTimer);

            int prolongTimer = generalData.Rows[0].Field<int>(ActiLumeWiredMode.ProlongTimer);

            // For example, 255 gives ProlongTimer 0 with the infinite flag true, while 120 gives
            // ProlongTimer 120 with the flag false.
            switch(prolongTimer)
            {
                case PROLONG_TIME_INFINITE_VALUE:
                    model.ProlongTimer.Value = 0;
                    model.ProlongTimeInfinite.Value = true;
                    break;

                default:
                    model.ProlongTimer.Value = prolongTimer;
                    model.ProlongTimeInfinite.Value = false;
                    break;
            }

            model.SmartTimer.Value = generalData.Rows[0].Field<int>(ActiLumeWiredMode.SmartTimer);

            model.LightStatus.Value = generalData.Rows[0].Field<int>(ActiLumeWiredMode.LightStatusOnPowerUp);

            model.BackgroundLevel.Value = generalData.Rows[0].Field<int>(ActiLumeWiredMode.BackgroundLevel);

            model.DwellTime.Value = generalData.Rows[0].Field<int>(ActiLumeWiredMode.DwellTime);

            model.CalibratedSetpoint.Value = generalData.Rows[0].Field<int>(ActiLumeWiredMode.CalibratedSetpoint);

            model.DaylightRegulationCutoff.Value = generalData.Rows[0].Field<byte>(ActiLumeWiredMode.DaylightRegulationCutoff);

            // The grace and retention fields are filled in this order of precedence. A column
            // named by ActiLumeMode is used if present, otherwise the device default for the
            // model's mode. After that, a column named by ActiLumeWiredMode, as written by
            // CreateGeneralValuesDataTable, overrides either value. Without FullFunctionality
            // these fields are left unchanged even if the columns exist.
            if(model.FullFunctionality)
            {
                model.GraceTimer.Value = generalData.Columns.Contains(ActiLumeMode.GraceTimer) ? 
                    generalData.Rows[0].Field<int>(ActiLumeMode.GraceTimer) 
                    : model.DeviceRealDefaults.GetGraceTimer(model.Mode);

                model.GraceFading.Value = generalData.Columns.Contains(ActiLumeMode.GraceFading) ? 
                    generalData.Rows[0].Field<bool>(ActiLumeMode.GraceFading) 
                    : model.DeviceRealDefaults.GetGraceFading(model.Mode);

                model.RetentionTime.Value = generalData.Columns.Contains(ActiLumeMode.RetentionTime) ? 
                    generalData.Rows[0].Field<int>(ActiLumeMode.RetentionTime) 
                    : model.DeviceRealDefaults.GetRetentionTime(model.Mode);

                if (generalData.Columns.Contains(ActiLumeWiredMode.GraceTimer))
                    model.GraceTimer.Value = generalData.Rows[0].Field<int>(ActiLumeWiredMode.GraceTimer);

                if (generalData.Columns.Contains(ActiLumeWiredMode.GraceFading))
                    model.GraceFading.Value = generalData.Rows[0].Field<bool>(ActiLumeWiredMode.GraceFading);

                if (generalData.Columns.Contains(ActiLumeWiredMode.RetentionTime))
                    model.RetentionTime.Value = generalData.Rows[0].Field<int>(ActiLumeWiredMode.RetentionTime);
            }
        }

        private void SetGroupValues(DataTable groupData, ActiLumeWiredModeViewModelData model)
        {
            // The row count drives the loop. More rows than groups makes Parameters[i] throw,
            // while fewer rows leaves the later groups unchanged.
            for(int i=0; i < groupData.Rows.Count; ++i)
            {
                model.GroupData.Parameters[i].OccupancyMode.Value = groupData.Rows[i].Field<int>(ActiLumeWiredMode.GroupOccupancyMode);
                model.GroupData.Parameters[i].DaylightRegulation.Value = groupData.Rows[i].Field<bool>(ActiLumeWiredMode.GroupDaylightRegulation);
                model.GroupData.Parameters[i].SwitchOnLevel.Value = groupData.Rows[i].Field<int>(ActiLumeWiredMode.GroupLocalOccupancySwitchOnLevel);
                model.GroupData.Parameters[i].DaylightSwitching.Value = groupData.Rows[i].Field<bool>(ActiLumeWiredMode.GroupDaylightSwitching);
                model.GroupData.Parameters[i].DaylightOverride.Value = groupData.Rows[i].Field<bool>(ActiLumeWiredMode.GroupDaylightOverride);
                model.GroupData.Parameters[i].DaylightOffset.Value = groupData.Rows[i].Field<int>(ActiLumeWiredMode.GroupDaylightOffset);
            }
        }

        /// <summary>
        /// Builds one row per link value in a single column named "Group Links". The same builder
        /// serves both linking sections, so the two saved tables share that column name.
        /// </summary>
        private DataTable CreateGroupBasedLinkingTable(ContainerParameter<Parameter<int>> linkValues)
        {
            DataTable linkingValues = new DataTable();

            linkingValues.Columns.Add("Group Links", typeof(int));

            foreach(Parameter<int> parameter in linkValues.Parameters)
            {
                linkingValues.Rows.Add(parameter.Value);
            }

            return linkingValues;
        }

        /// <summary>
        /// Flattens the link values, in parameter order, into the list the script writes.
        /// </summary>
        private List<int> CreateGroupLinkingData(ContainerParameter<Parameter<int>> linkValues)
        {
            return linkValues.Parameters.Select(value => value.Value).ToList();
        }

        /// <summary>
        /// Reads column 0 by position, so the column name does not matter. The (int) cast unboxes
        /// and therefore needs the cell to hold an int. Extra rows beyond the parameter count
        /// throw.
        /// </summary>
        private void SetGroupBasedLinkingValues(DataTable linkValues, ActiLumeWiredModeViewModelData model)
        {
            int i = 0;

            foreach(DataRow row in linkValues.Rows)
            {
                model.GroupBasedLinkingValues.Parameters[i].Value = (int)row[0];
                ++i;
            }
        }

        /// <summary>
        /// Same positional mapping as the group-based version, targeting ModeBasedLinkingValues
        /// instead.
        /// </summary>
        private void SetModeBasedLinkingValues(DataTable linkValues, ActiLumeWiredModeViewModelData model)
        {
            int i = 0;

            foreach (DataRow row in linkValues.Rows)
            {
                model.ModeBasedLinkingValues.Parameters[i].Value = (int)row[0];
                ++i;
            }
        }

        /// <summary>
        /// A device with HasGroup5 uses 5 groups, and every other device uses 4. The count is
        /// passed to the group reads and writes.
        /// </summary>
        private int GetNumberOfGroups(ActiLumeWiredModeViewModelData viewModel)
        {
            return viewModel.HasGroup5 ? 5 : 4;
        }
    }
}
