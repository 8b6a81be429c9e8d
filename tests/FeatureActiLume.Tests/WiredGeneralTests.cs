/*
 * Checks the wired general-settings plugin, whose harness lists modes 1, 2 and 4 as available.
 * Start fills every value with one in range, so each test moves from a valid model. The tests
 * cover the validation rules, factory defaults by node kind, reading two banks (0x643F for general
 * values and 0x6407 for night mode), the write sequence for both banks, and saving and loading
 * through their two items. Each bank is written as unlock, value writes, a 643D command and lock,
 * general bank first.
 */
using System.Collections.Generic;
using CommLayer.ActiLume.Translatables;
using FeatureActiLume.ViewModel;
using NetworkLayout;
using Utility;
using Xunit;

namespace FeatureActiLume.Tests
{
    public class WiredGeneralTests
    {
        /// <summary>
        /// Mode 3 is left out of the list so the edit test can set it and see Mode refused.
        /// </summary>
        private static object Special() => Harness.Special(new { AvailableModes = new List<int> { 1, 2, 4 } });

        /// <summary>A model with every value in range, the device defaults' setpoint replaced.</summary>
        private static Harness Start()
        {
            var host = new Harness(new FeatureActiLumeWiredGeneral(), 1, Special(), FeatureSet.ActiLumeWiredGeneral.ParametersScriptId);
            var model = Model(host);
            // Setpoint 10 is set here, yet the write test logs nothing at offset 07 of bank 643F.
            model.CalibratedSetpoint.Value = 10;
            model.Mode.Value = 4;
            model.PresenceSensorSensitivity.Value = 2;
            model.Region.Value = 1;
            model.IrChannel.Value = 3;
            model.Configuration.Value = 1;
            model.OccupancySharing.Value = 1;
            model.LocalDaylightSensing.Value = false;
            model.SendHvacMessages.Value = true;
            model.NightModeHoldTime.Value = 5;
            model.NightModeBackgroundLevel.Value = 3;
            model.NightModeProlongTime.Value = 6;
            return host;
        }

        private static ActiLumeWiredGeneralViewModel Model(Harness host) => (ActiLumeWiredGeneralViewModel)host.Model;

        [Fact]
        public void Edit_RulesMarkAnUnlistedModeTheUnlistedSensitivityAndTheProlongGap()
        {
            var model = Model(Start());
            Assert.True(model.IsValid);

            // 3 is not among the modes from Special, so Mode alone turns invalid.
            model.Mode.Value = 3;
            Assert.False(model.Mode.IsValid);
            model.PresenceSensorSensitivity.Value = 1;
            Assert.False(model.PresenceSensorSensitivity.IsValid);
            // With NightModeHoldTime at 5 from Start, a prolong time of 15 is refused while 10 is
            // accepted below.
            model.NightModeProlongTime.Value = 15;
            Assert.False(model.NightModeProlongTime.IsValid);

            // Putting the three values back to a listed mode and in-range values restores IsValid
            // for the whole model.
            model.Mode.Value = 1;
            model.PresenceSensorSensitivity.Value = 0;
            model.NightModeProlongTime.Value = 10;
            Assert.True(model.IsValid);
        }

        [Fact]
        public void Defaults_DeviceNodeGetsTheFactoryDefaultsOtherNodesKeepTheModel()
        {
            var plugin = new FeatureActiLumeWiredGeneral();
            var model = (ActiLumeWiredGeneralViewModel)plugin.GetViewModel(1, specialParametersObject: Special());

            plugin.InitializeViewModel(null, model, new NetworkNode(DaliZentevikStrings.ID));
            // A network node leaves Mode at 0; the device node below fills all eight factory
            // values checked in one array.
            Assert.Equal(0, model.Mode.Value);

            plugin.InitializeViewModel(null, model, new DeviceNode(DaliZentevikStrings.ID, "2.0"));
            Assert.Equal(new[] { 2, 2, 0, 2, 0, 4, 4, 2 }, new[] { model.Configuration.Value, model.Mode.Value, model.Region.Value,
                model.OccupancySharing.Value, model.PresenceSensorSensitivity.Value, model.NightModeHoldTime.Value,
                model.NightModeBackgroundLevel.Value, model.NightModeProlongTime.Value });
            Assert.True(model.LocalDaylightSensing.Value && model.LocalPresenceSensing.Value);
        }

        [Fact]
        public void Read_GeneralSettingsWithTheSetpointAndNightModeReachTempModel()
        {
            var host = Start();
            // Bank(0x643F) is the byte array the read takes the general values from: offset 4
            // gives region 1, 5 mode 2, 7 setpoint 15 and 9 IR channel 6.
            byte[] general = host.Device.Bank(0x643F);
            general[4] = 1;
            general[5] = 2;
            general[7] = 15;
            general[9] = 6;
            general[10] = 2;
            general[11] = 2;
            general[12] = 0;
            general[14] = 1;
            general[18] = 1;
            // Night mode bank: offset 4 holds hold time 8, 5 prolong time 20 and 6 background
            // level 7, which is why the assertion lists 8, 7, 20.
            byte[] night = host.Device.Bank(0x6407);
            night[4] = 8;
            night[5] = 20;
            night[6] = 7;

            var read = host.Read<ActiLumeWiredGeneralViewModelData>();

            Assert.Empty(host.Errors);
            Assert.Equal(new[] { 1, 2, 15, 6, 2, 2, 0 }, new[] { read.Region.Value, read.Mode.Value, read.CalibratedSetpoint.Value,
                read.IrChannel.Value, read.OccupancySharing.Value, read.Configuration.Value, read.PresenceSensorSensitivity.Value });
            Assert.Equal(new[] { true, false, false, true }, new[] { read.LocalDaylightSensing.Value, read.LocalPresenceSensing.Value,
                read.SendHvacMessages.Value, read.DaliOccupancyReporting.Value });
            Assert.Equal(new[] { 8, 7, 20 }, new[] { read.NightModeHoldTime.Value, read.NightModeBackgroundLevel.Value, read.NightModeProlongTime.Value });
        }

        [Fact]
        public void Write_GeneralSettingsAndNightModeWithTheirCommands()
        {
            var host = Start();

            host.Handler.WriteConfiguration();

            // The region 01 at 04 and mode 04 at 05 sit at the offsets the read test uses. Night
            // mode gets hold 5 at 04, prolong 6 at 05 and background 3 at 06 from Start. Each bank
            // ends with its own 643D command just before the lock.
            Assert.Empty(host.Errors);
            // The commands are ResourceLoader.GetInt(50) and GetInt(32), shown as the hidden-value
            // stand-in gives them.
            Assert.Equal(new[]
            {
                "unlock 643F", "write 643F 04: 01", "write 643F 05: 04", "write 643F 09: 03", "write 643F 0A: 01",
                "write 643F 0B: 01", "write 643F 0C: 02", "write 643F 0E: 00", "write 643F 0F: 01", "write 643F 11: 01",
                "write 643F 12: 00", "command 643D 32: 01", "lock 643F",
                "unlock 6407", "write 6407 04: 05", "write 6407 05: 06", "write 6407 06: 03", "command 643D 20: 01", "lock 6407"
            }, host.Log);
        }

        [Fact]
        public void SaveAndLoad_GivesTheSameValues()
        {
            var saved = Start();
            // GetFeatureData(true) yields two items, Values then NightModeValues, and the same
            // data is loaded into a fresh harness.
            var data = saved.File.GetFeatureData(true);
            Assert.Equal(new[] { FeatureSet.ActiLumeWiredGeneral.Values, FeatureSet.ActiLumeWiredGeneral.NightModeValues }, data.ItemData.Keys);

            // The target harness is made without Start, so none of its values were set before
            // loading.
            var target = new Harness(new FeatureActiLumeWiredGeneral(), 1, Special(), FeatureSet.ActiLumeWiredGeneral.ParametersScriptId);
            var loaded = (ActiLumeWiredGeneralViewModelData)target.File.SetFeatureData(data, true, true);

            Assert.True(loaded.EqualsViewModelFromDevice(Model(saved), true, true));
            // Prolong time 6 from Start survives the round trip.
            Assert.Equal(6, loaded.NightModeProlongTime.Value);
        }
    }
}
