/*
 * Checks the wireless general-settings plugin, whose harness takes the available modes as an
 * argument list. The tests cover mode validation against that list, defaults per device key,
 * reading the values bank 0x643F and the burn-in flag from 0x643C, and the write sequence. They
 * also load two DataTable items built by hand and try saving. Only the read data gets burn-in from
 * the device; the harness model keeps its own value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FeatureActiLume.ViewModel;
using FeatureGenerics.DataHandler;
using NetworkLayout;
using Utility;
using Xunit;

namespace FeatureActiLume.Tests
{
    public class WirelessGeneralTests
    {
        /// <summary>
        /// An empty argument list gives an empty mode list, which the edit test shows leaves any
        /// mode valid.
        /// </summary>
        private static object Special(params int[] availableModes) => Harness.Special(new { AvailableModes = new List<int>(availableModes) });

        private static Harness Start(params int[] availableModes)
        {
            return new Harness(new FeatureActiLumeWirelessGeneral(), 1, Special(availableModes), FeatureSet.ActiLumeWirelessGeneral.ParametersScriptId);
        }

        private static ActiLumeWirelessGeneralViewModel Model(Harness host) => (ActiLumeWirelessGeneralViewModel)host.Model;

        [Fact]
        public void Edit_ModeMustBeAnAvailableModeWhenTheDeviceListsAny()
        {
            var plugin = new FeatureActiLumeWirelessGeneral();
            var model = (ActiLumeWirelessGeneralViewModel)plugin.GetViewModel(1, specialParametersObject: Special(1, 3));

            // The fresh model's mode is 1, one of the listed modes.
            Assert.Equal(1, model.Mode.Value);
            model.Mode.Value = 3;
            Assert.True(model.Mode.IsValid);
            model.Mode.Value = 2;
            Assert.False(model.Mode.IsValid);
            // IR channel 11 is refused.
            model.IrChannel.Value = 11;
            Assert.False(model.IrChannel.IsValid);

            // With no modes listed, Validate still accepts the mode; without special parameters
            // GetViewModel returns null.
            var anyMode = (ActiLumeWirelessGeneralViewModel)plugin.GetViewModel(1, specialParametersObject: Special());
            anyMode.Validate();
            Assert.True(anyMode.Mode.IsValid);
            Assert.Null(plugin.GetViewModel(1));
        }

        [Fact]
        public void Defaults_EachDeviceKeyGetsItsVariantOtherNodesKeepTheModel()
        {
            var plugin = new FeatureActiLumeWirelessGeneral();
            ActiLumeWirelessGeneralViewModel Initialized(NetworkNode node)
            {
                var model = (ActiLumeWirelessGeneralViewModel)plugin.GetViewModel(1, specialParametersObject: Special(1, 2));
                plugin.InitializeViewModel(null, model, node);
                return model;
            }

            // Each device key gets its own setpoint, occupancy override and region, and the device
            // nodes move Mode to 2; the network node keeps mode 1 and setpoint 0.
            var primary = Initialized(new DeviceNode(StringDecoder.Decode(27894), "8.2.3"));
            var secondary = Initialized(new DeviceNode(StringDecoder.Decode(27814), "8.2.3"));
            var tertiary = Initialized(new DeviceNode(StringDecoder.Decode(27770), "8.2.3"));
            var other = Initialized(new NetworkNode(StringDecoder.Decode(27894)));

            Assert.Equal(new[] { 30, 0, 0 }, new[] { primary.CalibratedSetpoint.Value, primary.OccupancyModeOverride.Value, primary.Region.Value });
            Assert.Equal(new[] { 23, 2, 0 }, new[] { secondary.CalibratedSetpoint.Value, secondary.OccupancyModeOverride.Value, secondary.Region.Value });
            Assert.Equal(new[] { 23, 2, 2 }, new[] { tertiary.CalibratedSetpoint.Value, tertiary.OccupancyModeOverride.Value, tertiary.Region.Value });
            Assert.Equal(2, primary.Mode.Value);
            Assert.Equal(1, other.Mode.Value);
            Assert.Equal(0, other.CalibratedSetpoint.Value);

            // A wireless mode plugin's view model passed to the general plugin throws
            // InvalidCastException.
            var wrongModel = new FeatureActiLumeWirelessMode().GetViewModel(1, specialParametersObject: 5);
            Assert.Throws<InvalidCastException>(() => plugin.InitializeViewModel(null, wrongModel, Harness.Node));
        }

        [Fact]
        public void Read_ValuesAndBurnInReachTempModel()
        {
            var host = Start(1, 2);
            // Offsets 6 and 7 hold the setpoint high byte first: 0x01 and 0x2C read as 1 × 256 +
            // 44 = 300.
            byte[] values = host.Device.Bank(0x643F);
            values[0x04] = 1;
            values[0x05] = 2;
            values[0x06] = 0x01;
            values[0x07] = 0x2C;
            values[0x09] = 7;
            values[0x18] = 1;
            values[0x19] = 4;
            // Burn-in is read from offset 9 of bank 0x643C; 0x04 reads as true in the returned
            // data while the harness model stays false.
            host.Device.Bank(0x643C)[0x09] = 0x04;

            var read = host.Read<ActiLumeWirelessGeneralViewModelData>();

            Assert.Empty(host.Errors);
            Assert.Equal(new[] { 1, 2, 300, 7, 1, 4 }, new[] { read.Region.Value, read.Mode.Value, read.CalibratedSetpoint.Value,
                read.IrChannel.Value, read.SetpointCorrectionFactor.Value, read.OccupancyModeOverride.Value });
            Assert.True(read.BurnIn.Value);
            Assert.False(Model(host).BurnIn.Value);
        }

        [Fact]
        public void Write_SendsBurnInAndTheValuesWriteIsRefusedUnderTheHiddenValueRange()
        {
            var host = Start(1, 2);
            Model(host).BurnIn.Value = true;

            host.Handler.WriteConfiguration();

            // The values write checks its setpoint correction factor against
            // GetInt(25)..GetInt(21), which the hidden-value stand-in makes empty.
            Assert.Single(host.Errors);
            // Burn-in is sent first as command 643D code 01, and the refused values write adds
            // only the one error.
            Assert.Equal(new[] { "command 643D 01: 01 02" }, host.Log);
        }

        [Fact]
        public void Load_SavedValuesAndBurnInReachTheModelAMissingValuesItemIsAnError()
        {
            var host = Start(1, 2);
            // Item 1 gets two tables: Values with mode, IR channel, setpoint correction factor and
            // occupancy override, and BurnIn with one bool column.
            var data = new FeatureData(FeatureSet.ActiLumeWirelessGeneral.FeatureId, null, 1);
            var values = new DataTable();
            values.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.Mode, typeof(int));
            values.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.IrChannel, typeof(int));
            values.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.SetpointCorrectionFactor, typeof(int));
            values.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.OccupancyModeOverride, typeof(int));
            values.Rows.Add(2, 7, 24, 4);
            var burnIn = new DataTable();
            burnIn.Columns.Add(FeatureSet.ActiLumeWirelessGeneral.BurnIn, typeof(bool));
            burnIn.Rows.Add(true);
            data.ItemData.Add(FeatureSet.ActiLumeWirelessGeneral.Values, new FeatureItemData { ItemName = FeatureSet.ActiLumeWirelessGeneral.Values, FeatureData = values });
            data.ItemData.Add(FeatureSet.ActiLumeWirelessGeneral.BurnIn, new FeatureItemData { ItemName = FeatureSet.ActiLumeWirelessGeneral.BurnIn, FeatureData = burnIn });

            var loaded = (ActiLumeWirelessGeneralViewModelData)host.File.SetFeatureData(data, true, true);

            Assert.Equal(new[] { 2, 7, 24, 4 }, new[] { loaded.Mode.Value, loaded.IrChannel.Value, loaded.SetpointCorrectionFactor.Value, loaded.OccupancyModeOverride.Value });
            Assert.True(loaded.BurnIn.Value);

            // Without the Values item SetFeatureData returns null and adds one error, even with
            // BurnIn still present.
            data.ItemData.Remove(FeatureSet.ActiLumeWirelessGeneral.Values);
            Assert.Null(host.File.SetFeatureData(data, true, true));
            Assert.Single(host.Errors);
        }

        [Fact]
        public void Save_TheHiddenValueRangeOfTheSetpointCorrectionFactorKeepsTheModelFromSaving()
        {
            var host = Start(1, 2);

            // The factor's range is GetInt(25)..GetInt(21) in the defaults, empty under the
            // hidden-value stand-in, so the model is never valid and saves no items.
            Assert.False(host.File.IsDataValidForSaving());
            // GetFeatureData(true) returns no items and leaves one error.
            Assert.Empty(host.File.GetFeatureData(true).ItemData);
            Assert.Single(host.Errors);
        }
    }
}
