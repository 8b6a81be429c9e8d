/*
 * Moves the wired ActiLume general and night-mode settings between the view model, file data and
 * device scripts. For files, GetFeatureData turns the current model into two named one-row tables,
 * and SetFeatureData reads those tables into a validated clone of the model without changing the
 * model. For the device, ReadConfiguration and WriteConfiguration each queue two script calls, one
 * per table name. HandleFeatureDataReceived later copies the script's table for a given name into
 * TempData. SetNightModeData fills the three night-mode fields on both the file path and the
 * device path.
 */
using FeatureActiLume.Scripts;
using FeatureActiLume.ViewModel;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts.Commands;
using FeatureGenerics.ViewModel;
using System.Data;
using Utility;

namespace FeatureActiLume.DataHandler
{
    /// <summary>
    /// Serves as both the device handler, through the base overrides, and the file handler, through
    /// IFileDataHandler, for a single feature set.
    /// </summary>
    internal class ActiLumeWiredGeneralDataHandler : FeatureDataHandlerBase, IFileDataHandler
    {
        public ActiLumeWiredGeneralDataHandler(ActiLumeWiredGeneralViewModel viewModel) : base(viewModel, FeatureSet.ActiLumeWiredGeneral) { }

        /// <summary>
        /// These casts throw InvalidCastException if the base holds a model of any other type.
        /// </summary>
        private ActiLumeWiredGeneralViewModelData Data => (ActiLumeWiredGeneralViewModelData)Model;
        private ActiLumeWiredGeneralViewModelData TempData => (ActiLumeWiredGeneralViewModelData)TempModel;

        /// <summary>
        /// Saving depends only on the model's own IsValid flag and adds no checks of its own.
        /// </summary>
        public bool IsDataValidForSaving()
        {
            return Model.IsValid;
        }

        public FeatureData GetFeatureData(bool allowSaving)
        {
            var data = new FeatureData(FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);

            // An invalid model still yields a FeatureData with its id, extension and version but
            // no items, so callers get an empty result rather than null.
            if (!Model.IsValid)
            {
                InvokeErrorMessage(string.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, FeatureId), null);
                return data;
            }
            var valueItem = new FeatureItemData();
            // Rows.Add fills columns by position, so the column order here must match the argument
            // order on the Rows.Add line below. For example, the third argument, IrChannel, lands
            // in the third column, IrChannel; swapping two Add calls would silently store values
            // under the wrong names, or fail where an int and a bool column trade places.
            valueItem.FeatureData = new DataTable(FeatureSet.ActiLumeWiredGeneral.Values);
            valueItem.FeatureData.Columns.Add(FeatureSet.ActiLumeWiredGeneral.Configuration, typeof(int));
            valueItem.FeatureData.Columns.Add(FeatureSet.ActiLumeWiredGeneral.Mode, typeof(int));
            valueItem.FeatureData.Columns.Add(FeatureSet.ActiLumeWiredGeneral.IrChannel, typeof(int));
            valueItem.FeatureData.Columns.Add(FeatureSet.ActiLumeWiredGeneral.Region, typeof(int));
            valueItem.FeatureData.Columns.Add(FeatureSet.ActiLumeWiredGeneral.OccupancySharing, typeof(int));
            valueItem.FeatureData.Columns.Add(FeatureSet.ActiLumeWiredGeneral.LocalDaylightSensing, typeof(bool));
            valueItem.FeatureData.Columns.Add(FeatureSet.ActiLumeWiredGeneral.LocalPresenceSensing, typeof(bool));
            valueItem.FeatureData.Columns.Add(FeatureSet.ActiLumeWiredGeneral.PresenceSensorSensitivity, typeof(int));
            valueItem.FeatureData.Columns.Add(FeatureSet.ActiLumeWiredGeneral.SendHvacMessages, typeof(bool));
            valueItem.FeatureData.Columns.Add(FeatureSet.ActiLumeWiredGeneral.DaliOccupancyReporting, typeof(bool));
            valueItem.ItemName = FeatureSet.ActiLumeWiredGeneral.Values;
            valueItem.FeatureData.Rows.Add(Data.Configuration.Value, Data.Mode.Value, Data.IrChannel.Value, Data.Region.Value, Data.OccupancySharing.Value, Data.LocalDaylightSensing.Value, Data.LocalPresenceSensing.Value,  Data.PresenceSensorSensitivity.Value, Data.SendHvacMessages.Value, Data.DaliOccupancyReporting.Value);
            // The item is stored under its own ItemName, which is the key SetFeatureData looks up
            // when loading.
            data.ItemData.Add(valueItem.ItemName, valueItem);

            var nightModeItem = new FeatureItemData();
            nightModeItem.FeatureData = new DataTable(FeatureSet.ActiLumeWiredGeneral.NightModeValues);
            nightModeItem.FeatureData.Columns.Add(FeatureSet.ActiLumeWiredGeneral.NightModeHoldTime, typeof(int));
            nightModeItem.FeatureData.Columns.Add(FeatureSet.ActiLumeWiredGeneral.NightModeBackgroundLevel, typeof(int));
            nightModeItem.FeatureData.Columns.Add(FeatureSet.ActiLumeWiredGeneral.NightModeProlongTime, typeof(int));
            nightModeItem.ItemName = FeatureSet.ActiLumeWiredGeneral.NightModeValues;
            // This table keeps the same positional match between its three columns and its three
            // values.
            nightModeItem.FeatureData.Rows.Add(Data.NightModeHoldTime.Value, Data.NightModeBackgroundLevel.Value, Data.NightModeProlongTime.Value);
            data.ItemData.Add(nightModeItem.ItemName, nightModeItem);

            return data;
        }

        public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
        {
            // If the Values item is missing, an error is raised and null is returned, and the
            // model stays unchanged.
            if (!data.ItemData.ContainsKey(FeatureSet.ActiLumeWiredGeneral.Values))
            {
                InvokeErrorMessage(string.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, FeatureId), null);
                return null;
            }

            // Values are written to a clone, so the live Model is untouched until a caller takes
            // the returned view model.
            var clone = (ActiLumeWiredGeneralViewModelData)Model.Clone();
            FeatureItemData table = data.ItemData[FeatureSet.ActiLumeWiredGeneral.Values];
            // Only the first row is read. Field<T> throws if the table has no rows, if a cell is
            // null, or if a column's stored type differs from T.
            clone.Configuration.Value = table.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.Configuration);
            clone.Mode.Value = table.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.Mode);
            clone.IrChannel.Value = table.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.IrChannel);
            clone.Region.Value = table.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.Region);
            clone.OccupancySharing.Value = table.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.OccupancySharing);
            clone.LocalDaylightSensing.Value = table.FeatureData.Rows[0].Field<bool>(FeatureSet.ActiLumeWiredGeneral.LocalDaylightSensing);
            clone.LocalPresenceSensing.Value = table.FeatureData.Rows[0].Field<bool>(FeatureSet.ActiLumeWiredGeneral.LocalPresenceSensing);
            clone.PresenceSensorSensitivity.Value = table.FeatureData.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.PresenceSensorSensitivity);
            clone.SendHvacMessages.Value = table.FeatureData.Rows[0].Field<bool>(FeatureSet.ActiLumeWiredGeneral.SendHvacMessages);
            clone.DaliOccupancyReporting.Value = table.FeatureData.Rows[0].Field<bool>(FeatureSet.ActiLumeWiredGeneral.DaliOccupancyReporting);
            // Night mode is applied to the same clone before Validate, so validation sees the full
            // set of values.
            SetNightModeData(data.ItemData[FeatureSet.ActiLumeWiredGeneral.NightModeValues].FeatureData, clone);
            // The clone is returned whether or not validation passed, so callers must check its
            // state themselves.
            clone.Validate();
            return clone;
        }

        public override void ReadConfiguration()
        {
            // Each queued call is tagged with the table name that HandleFeatureDataReceived later
            // compares against. General values are queued before night mode.
            var actilumeScript = (ActiLumeWiredScript)Script;
            ExecuteReadWriteFunction(delegate () { actilumeScript.QueueGeneralRead(ReadNode); }, FeatureSet.ActiLumeWiredGeneral.Values);
            ExecuteReadWriteFunction(delegate () { actilumeScript.QueueNightModeRead(ReadNode); }, FeatureSet.ActiLumeWiredGeneral.NightModeValues);
        }

        public override void WriteConfiguration()
        {
            var actilumeScript = (ActiLumeWiredScript)Script;
            // GetFeatureDataValue runs inside the delegate, so the payload reflects Data at the
            // moment the delegate executes, not when WriteConfiguration is called.
            ExecuteReadWriteFunction(delegate () { actilumeScript.QueueGeneralWrite(GetFeatureDataValue(), WriteNode); }, FeatureSet.ActiLumeWiredGeneral.Values);
            ExecuteReadWriteFunction(delegate () { actilumeScript.QueueNightModeWrite(GetFeatureDataValueForNightMode(), WriteNode); }, FeatureSet.ActiLumeWiredGeneral.NightModeValues);
        }

        public override void HandleFeatureDataReceived(string featureName)
        {
            // The table is fetched before the name is checked. A name that matches neither branch
            // leaves TempData unchanged.
            var table = Script.GetData(featureName);

            if (featureName == FeatureSet.ActiLumeWiredGeneral.Values)
            {
                // Device reads fill TempData rather than Data, so the edited model is not
                // overwritten here.
                TempData.Configuration.Value = table.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.Configuration);
                TempData.Mode.Value = table.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.Mode);
                TempData.Region.Value = table.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.Region);
                TempData.IrChannel.Value = table.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.IrChannel);
                TempData.SendHvacMessages.Value = table.Rows[0].Field<bool>(FeatureSet.ActiLumeWiredGeneral.SendHvacMessages);
                TempData.OccupancySharing.Value = table.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.OccupancySharing);
                TempData.LocalPresenceSensing.Value = table.Rows[0].Field<bool>(FeatureSet.ActiLumeWiredGeneral.LocalPresenceSensing);
                TempData.PresenceSensorSensitivity.Value = table.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.PresenceSensorSensitivity);
                TempData.LocalDaylightSensing.Value = table.Rows[0].Field<bool>(FeatureSet.ActiLumeWiredGeneral.LocalDaylightSensing);
                // CalibratedSetpoint is filled from the sensor but is neither written to nor read
                // from saved files. It is still sent back on write.
                TempData.CalibratedSetpoint.Value = table.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.CalibratedSetpoint);
                TempData.DaliOccupancyReporting.Value = table.Rows[0].Field<bool>(FeatureSet.ActiLumeWiredGeneral.DaliOccupancyReporting);
            }
            if (featureName == FeatureSet.ActiLumeWiredGeneral.NightModeValues)
            {
                SetNightModeData(table, TempData);
            }
        }

        /// <summary>
        /// The payload that the script encodes and writes to the sensor.
        /// </summary>
        private ActiLumeWiredGeneralData GetFeatureDataValue()
        {
            // Values come from Data, the edited model, not from TempData. The payload carries
            // eleven fields, one more than the file table.
            var value = new ActiLumeWiredGeneralData
            {
                Configuration = Data.Configuration.Value,
                Mode = Data.Mode.Value,
                IrChannel = Data.IrChannel.Value,
                Region = Data.Region.Value,
                OccupancySharing = Data.OccupancySharing.Value,
                LocalDaylightSensing = Data.LocalDaylightSensing.Value,
                LocalPresenceSensing = Data.LocalPresenceSensing.Value,
                PresenceSensorSensitivity = Data.PresenceSensorSensitivity.Value,
                SendHvacMessages = Data.SendHvacMessages.Value,
                CalibratedSetpoint = Data.CalibratedSetpoint.Value,
                DaliOccupancyReporting = Data.DaliOccupancyReporting.Value
            };

            return value;
        }

        private ActiLumeWiredNightModeData GetFeatureDataValueForNightMode()
        {
            // The NightMode-prefixed model fields map onto the payload's shorter HoldTime,
            // BackgroundLevel and ProlongTime names.
            var value = new ActiLumeWiredNightModeData
            {
                HoldTime = Data.NightModeHoldTime.Value,
                BackgroundLevel = Data.NightModeBackgroundLevel.Value,
                ProlongTime = Data.NightModeProlongTime.Value,
            };

            return value;
        }

        /// <summary>
        /// SetFeatureData calls this with a file table and its clone, and HandleFeatureDataReceived
        /// calls it with the script's table and TempData. It reads row 0 only, so an empty table
        /// throws IndexOutOfRangeException.
        /// </summary>
        private void SetNightModeData(DataTable table, ActiLumeWiredGeneralViewModelData model)
        {
            model.NightModeHoldTime.Value = table.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.NightModeHoldTime);
            model.NightModeBackgroundLevel.Value = table.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.NightModeBackgroundLevel);
            model.NightModeProlongTime.Value = table.Rows[0].Field<int>(FeatureSet.ActiLumeWiredGeneral.NightModeProlongTime);
        }
    }
}
