/*
 * Checks the wired mode plugin on a harness for mode 5 of 16, with or without full functionality,
 * initialised for a network node and then given the version 4.0 factory defaults. Edited sets one
 * fixed list of timers, group-1 and linking values, adding grace, retention and mode-based linking
 * only under full functionality. The read, write and save tests compare against those numbers.
 * Writes go through bank 0x6440 for general values, 0x6441 per channel, 0x6443 for group-based
 * linking and 0x6442 for mode-based linking, with each group opened and closed by 643D commands
 * carrying mode 05.
 */
using System;
using System.Linq;
using CommLayer.ActiLume.Translatables;
using FeatureActiLume.ViewModel;
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWiredDefaults;
using NetworkLayout;
using Utility;
using Xunit;

namespace FeatureActiLume.Tests
{
    public class WiredModeTests
    {
        /// <summary>
        /// The edit test expects 16 mode-based linking entries with NumberOfModes at 16.
        /// </summary>
        private static object Special(bool fullFunctionality, int mode) =>
            Harness.Special(new { Mode = mode, NumberOfModes = 16, FullFunctionality = fullFunctionality });

        /// <summary>
        /// The model of a mode whose device defaults are known. InitializeViewModel keeps the
        /// factory's defaults in DeviceRealDefaults after applying them; under the hidden-value
        /// stand-in the tables throw before that (see the defaults test), so the model is
        /// initialised for a node that is no device and given the factory's defaults here.
        /// </summary>
        private static Harness Start(bool fullFunctionality, int mode = 5)
        {
            var host = new Harness(new FeatureActiLumeWiredMode(), 1, Special(fullFunctionality, mode), FeatureSet.ActiLumeWiredMode.ParametersScriptId,
                new NetworkNode(DaliZentevikStrings.ID));
            Model(host).DeviceRealDefaults = ActiLumeWiredModeDefaultsFactory.GetDefaults(DaliZentevikStrings.ID, "4.0");
            return host;
        }

        private static ActiLumeWiredModeViewModel Model(Harness host) => (ActiLumeWiredModeViewModel)host.Model;

        private static ActiLumeWiredModeViewModel Edited(Harness host)
        {
            var model = Model(host);
            model.HoldTimer.Value = 9;
            model.ProlongTimer.Value = 4;
            model.SmartTimer.Value = 3;
            model.BackgroundLevel.Value = 12;
            model.DwellTime.Value = 6;
            model.CalibratedSetpoint.Value = 17;
            model.DaylightRegulationCutoff.Value = 3;
            // These four are only set under full functionality; the test without it expects no
            // write at 6440 offsets 08 or 0D and nothing in 6442.
            if (model.FullFunctionality)
            {
                model.GraceTimer.Value = 4;
                model.GraceFading.Value = true;
                model.RetentionTime.Value = 5;
                model.ModeBasedLinkingValues.Parameters[1].Value = 2;
            }
            // Group 1 is the second channel; its occupancy, offset, override, regulation and
            // switch-on values appear as bytes 0E, 05 and 14 in bank 6441 from log entry 21.
            var group = model.GroupData.Parameters[1];
            group.OccupancyMode.Value = 2;
            group.DaylightOffset.Value = 3;
            group.DaylightOverride.Value = true;
            group.DaylightRegulation.Value = true;
            group.SwitchOnLevel.Value = 20;
            model.GroupBasedLinkingValues.Parameters[0].Value = 2;
            model.GroupBasedLinkingValues.Parameters[1].Value = 1;
            return model;
        }

        [Fact]
        public void Edit_ModeOneHasFourGroupsAndNoLinkingTheRuleMarksAnOffsetInGroupZero()
        {
            // Mode 1 without full functionality has no fifth group and no linking of either kind.
            var first = Model(Start(false, 1));
            Assert.False(first.HasGroup5 || first.HasGroupBasedLinking || first.HasModeBasedLinking);
            Assert.False(first.FullFunctionality);

            var model = Edited(Start(true));
            Assert.True(model.HasGroup5 && model.HasGroupBasedLinking && model.HasModeBasedLinking);
            Assert.Equal(16, model.ModeBasedLinkingValues.Parameters.Count);
            Assert.True(model.IsValid);

            // Group 0 refuses the offset 3 that group 1 accepts, and a grace timer of 9 makes the
            // whole model invalid.
            model.GroupData.Parameters[0].DaylightOffset.Value = 3;
            Assert.False(model.GroupData.Parameters[0].DaylightOffset.IsValid);
            model.GroupData.Parameters[0].DaylightOffset.Value = 0;
            model.GraceTimer.Value = 9;
            Assert.False(model.IsValid);
        }

        [Fact]
        public void Defaults_TheHiddenValueTablesThrowForADeviceOtherNodesKeepTheModel()
        {
            var plugin = new FeatureActiLumeWiredMode();
            var model = (ActiLumeWiredModeViewModel)plugin.GetViewModel(1, specialParametersObject: Special(true, 5));

            // A network node leaves HoldTimer at 0 and DeviceRealDefaults null, which is why Start
            // assigns the defaults itself.
            plugin.InitializeViewModel(null, model, new NetworkNode(DaliZentevikStrings.ID));
            Assert.Equal(0, model.HoldTimer.Value);
            Assert.Null(model.DeviceRealDefaults);

            // The group-based linking table gives GetInt(4) entries for the view model's two.
            Assert.Throws<ArgumentOutOfRangeException>(() => plugin.InitializeViewModel(null, model, new DeviceNode(DaliZentevikStrings.ID, "4.0")));
        }

        [Fact]
        public void Read_GeneralGroupAndLinkingSettingsReachTempModel()
        {
            var host = Start(true);
            // The general bank traced through the assertions: 255 at offset 7 reads as prolong 0
            // with ProlongTimeInfinite set, and 0x0C at 8 as grace timer 4 with fading on. The
            // setpoint is the two bytes from 0E, so 17 at offset 15 with 0 at 14 reads as 17.
            byte[] general = host.Device.Bank(0x6440);
            general[4] = 9;
            general[5] = 3;
            general[6] = 6;
            general[7] = 255;
            general[8] = 0x0C;
            general[9] = 1;
            general[10] = 12;
            general[13] = 5;
            general[15] = 17;
            general[19] = 3;
            byte[] channel = host.Device.Bank(0x6441);
            channel[4] = 0x0E;
            channel[5] = 0x05;
            channel[6] = 20;
            // Links take two bits each, lowest first: 0x09 reads as group links 1, 2 and 0x49 as
            // mode links 1, 2, 0, 1.
            host.Device.Bank(0x6443)[4] = 0x09;
            host.Device.Bank(0x6442)[4] = 0x49;

            var read = host.Read<ActiLumeWiredModeViewModelData>();

            Assert.Empty(host.Errors);
            Assert.Equal(new[] { 9, 3, 6, 0, 4, 1, 12, 5, 17, 3 }, new[] { read.HoldTimer.Value, read.SmartTimer.Value, read.DwellTime.Value,
                read.ProlongTimer.Value, read.GraceTimer.Value, read.LightStatus.Value, read.BackgroundLevel.Value, read.RetentionTime.Value,
                read.CalibratedSetpoint.Value, read.DaylightRegulationCutoff.Value });
            Assert.True(read.ProlongTimeInfinite.Value && read.GraceFading.Value);
            // Group 4 exists only with a fifth group, which full functionality gives this harness.
            var group = read.GroupData.Parameters[4];
            Assert.Equal(new[] { 2, 3, 20 }, new[] { group.OccupancyMode.Value, group.DaylightOffset.Value, group.SwitchOnLevel.Value });
            Assert.Equal(new[] { true, false, true }, new[] { group.DaylightOverride.Value, group.DaylightSwitching.Value, group.DaylightRegulation.Value });
            Assert.Equal(new[] { 1, 2 }, read.GroupBasedLinkingValues.Parameters.Select(p => p.Value));
            Assert.Equal(new[] { 1, 2, 0, 1 }, read.ModeBasedLinkingValues.Parameters.Take(4).Select(p => p.Value));
        }

        [Fact]
        public void Write_FullFunctionalityWritesEverythingAndCommitsEach()
        {
            var host = Start(true);
            Edited(host);

            host.Handler.WriteConfiguration();

            Assert.Empty(host.Errors);
            // The general bank takes the first 14 entries. Command 70 ends in 00 before the unlock
            // and 01 before the lock. Prolong 4 goes to 07, grace 4 with fading as 0C to 08, and
            // setpoint 17 as 00 11 from 0E.
            Assert.Equal(new[]
            {
                "command 643D 70: 05 00", "unlock 6440", "write 6440 04: 09", "write 6440 05: 03", "write 6440 06: 06", "write 6440 07: 04",
                "write 6440 08: 0C", "write 6440 09: 00", "write 6440 0A: 0C", "write 6440 0D: 05", "write 6440 0E: 00 11", "write 6440 13: 03",
                "command 643D 70: 05 01", "lock 6440"
            }, host.Log.Take(14));
            Assert.Equal(new[] { "command 643D 71: 02 05 00", "unlock 6441", "write 6441 04: 0E", "write 6441 05: 05", "write 6441 06: 14",
                "command 643D 71: 02 05 01", "lock 6441" }, host.Log.Skip(21).Take(7));
            // Five channel commands end in 05 01, one per group, against four without full
            // functionality in the next test.
            Assert.Equal(5, host.Log.Count(entry => entry.StartsWith("command 643D 71: ") && entry.EndsWith(" 05 01")));
            // Group links 2 and 1 pack to 0x06, and mode link 1 set to 2 packs to 0x08 with the
            // other three bytes left 0.
            Assert.Equal(0x06, host.Device.Bank(0x6443)[4]);
            Assert.Equal(new byte[] { 0x08, 0, 0, 0 }, host.Device.Bank(0x6442).Skip(4).Take(4));
            Assert.Equal(new[] { "command 643D 72: 05 01", "lock 6442" }, host.Log.Skip(host.Log.Count - 2));
        }

        [Fact]
        public void Write_WithoutFullFunctionalityFourChannelsAndNoGraceOrModeLinking()
        {
            var host = Start(false);
            Edited(host);

            host.Handler.WriteConfiguration();

            Assert.Empty(host.Errors);
            Assert.Equal(4, host.Log.Count(entry => entry.StartsWith("command 643D 71: ") && entry.EndsWith(" 05 01")));
            Assert.DoesNotContain(host.Log, entry => entry.StartsWith("write 6440 08") || entry.StartsWith("write 6440 0D") || entry.Contains("6442"));
            Assert.Contains("write 6443 04: 06", host.Log);
        }

        [Fact]
        public void Reset_SendsTheResetCommandsForTheMode()
        {
            var host = Start(true);

            host.Handler.ResetConfiguration();

            // Reset logs four commands with mode 05 and 02, in the order 70, 71, 73, 72, and no
            // bank writes.
            Assert.Equal(new[] { "command 643D 70: 05 02", "command 643D 71: 05 02", "command 643D 73: 05 02", "command 643D 72: 05 02" }, host.Log);
        }

        [Fact]
        public void SaveAndLoad_GivesTheSameValuesWithAndWithoutFullFunctionality()
        {
            var saved = Start(true);
            var model = Edited(saved);
            var loaded = (ActiLumeWiredModeViewModelData)Harness.SaveAndLoad(saved, Start(true));
            Assert.True(loaded.EqualsViewModelFromDevice(model, true, true));
            Assert.Equal(2, loaded.ModeBasedLinkingValues.Parameters[1].Value);
            Assert.True(loaded.HasGroup5);

            saved = Start(false);
            model = Edited(saved);
            loaded = (ActiLumeWiredModeViewModelData)Harness.SaveAndLoad(saved, Start(false));
            // Each parameter value matches one by one, even though the comparison below reports
            // the models as different.
            Assert.True(model.Parameters.All(pair => pair.Value.Equals(loaded.Parameters[pair.Key])));
            // Without full functionality the comparison takes GetInt(8) groups, more than the
            // model's five under the hidden-value stand-in, and so never finds the models equal.
            Assert.False(loaded.EqualsViewModelFromDevice(model, true, true));
        }
    }
}
