/*
 * Checks the mode feature plug-in for mode 5: its validation rules, its defaults, and how reads,
 * writes and resets reach the device through command address 0x6402 and banks 0x640C to 0x640F.
 * Each command carries the mode byte, with a group number in front for command 0x71. Its last byte
 * is 00 before a read or write, 01 after a write and 02 for a reset. Every harness here is built
 * on a NetworkNode, so models keep their constructed values until Edited changes them.
 */
using System;
using System.Linq;
using CommLayer.ActiLume.Translatables;
using FeatureActiLume.ViewModel;
using NetworkLayout;
using Utility;
using Xunit;

namespace FeatureActiLume.Tests
{
    public class ModeTests
    {
        /// <summary>
        /// This is the 05 in every command the logs expect.
        /// </summary>
        private const int Mode = 5;

        private static object Special(bool fullFunctionality) => Harness.Special(new { Mode, FullFunctionality = fullFunctionality });

        /// <summary>
        /// The mode's device defaults throw under the hidden-value stand-in (see the defaults
        /// test), so the model is initialised for a node that is no device and keeps its
        /// constructed values.
        /// </summary>
        private static Harness Start(bool fullFunctionality)
        {
            return new Harness(new FeatureActiLumeMode(), 1, Special(fullFunctionality), FeatureSet.ActiLumeMode.ParametersScriptId,
                new NetworkNode(DaliZentevikStrings.ID));
        }

        private static ActiLumeModeViewModel Model(Harness host) => (ActiLumeModeViewModel)host.Model;

        /// <summary>
        /// Sets values whose encodings the write tests check. Hold 5 and smart timer 2 give byte
        /// 0x04 of bank 0x640C as 5 | (2 &lt;&lt; 3) = 0x15, and grace timer 4 with fading true
        /// gives 0x0C. Group 1's occupancy mode 2 and offset 4 give 0x12 in bank 0x640D, and its
        /// override and regulation flags give 0x05.
        /// </summary>
        private static ActiLumeModeViewModel Edited(Harness host)
        {
            var model = Model(host);
            model.HoldTimer.Value = 5;
            model.SmartTimer.Value = 2;
            model.ProlongTimer.Value = 20;
            model.GraceTimer.Value = 4;
            model.GraceFading.Value = true;
            model.ProlongTimeBackgroundLevel.Value = 3;
            model.LightStatus.Value = 1;
            model.RetentionTime.Value = 6;
            model.GroupData.Parameters[1].OccupancyMode.Value = 2;
            model.GroupData.Parameters[1].DaylightOffset.Value = 4;
            model.GroupData.Parameters[1].DaylightOverride.Value = true;
            model.GroupData.Parameters[1].DaylightRegulation.Value = true;
            // Mode-based linking packs 16 two-bit entries into bytes 0x04 to 0x07 of 0x640E, so
            // entry 1 = 2 lands in bits 2 to 3 as 0x08. Group-based linking packs its two entries
            // into 0x640F as 2 | (1 << 2) = 0x06.
            model.ModeBasedLinkingValues.Parameters[1].Value = 2;
            model.GroupBasedLinkingValues.Parameters[0].Value = 2;
            model.GroupBasedLinkingValues.Parameters[1].Value = 1;
            return model;
        }

        [Fact]
        public void Edit_RulesMarkTheProlongGapAndAnOffsetInGroupZero()
        {
            var full = Model(Start(true));
            Assert.True(full.FullFunctionality);
            Assert.False(Model(Start(false)).FullFunctionality);
            Assert.Equal(Mode, full.Mode);
            Assert.Equal(5, full.GroupData.Parameters.Count);
            Assert.Equal(16, full.ModeBasedLinkingValues.Parameters.Count);

            full.ProlongTimer.Value = 15;
            Assert.False(full.ProlongTimer.IsValid);
            full.ProlongTimer.Value = 20;
            Assert.True(full.ProlongTimer.IsValid);

            full.GroupData.Parameters[1].DaylightOffset.Value = 2;
            Assert.True(full.IsValid);
            // The same offset 2 that group 1 accepts is rejected in group 0, and that one entry
            // makes the whole model invalid.
            full.GroupData.Parameters[0].DaylightOffset.Value = 2;
            Assert.False(full.GroupData.Parameters[0].DaylightOffset.IsValid);
            Assert.False(full.IsValid);
        }

        [Fact]
        public void Defaults_TheHiddenValueTablesThrowForADeviceOtherNodesKeepTheModel()
        {
            var plugin = new FeatureActiLumeMode();
            var model = (ActiLumeModeViewModel)plugin.GetViewModel(1, specialParametersObject: Special(true));

            // A NetworkNode gets no defaults, so the hold timer keeps its constructed 0.
            plugin.InitializeViewModel(null, model, new NetworkNode(DaliZentevikStrings.ID));
            Assert.Equal(0, model.HoldTimer.Value);

            // The group-based linking table gives GetInt(4) entries for the view model's two.
            Assert.Throws<ArgumentOutOfRangeException>(() => plugin.InitializeViewModel(null, model, new DeviceNode(DaliZentevikStrings.ID, "2.0")));
        }

        [Fact]
        public void Read_EachReadFollowsItsSelectCommandAndFillsTempModel()
        {
            var host = Start(true);
            byte[] general = host.Device.Bank(0x640C);
            // 0x05 at 0x04 gives hold timer 5 with smart timer 0. 0x0C at 0x06 gives grace timer 4
            // and fading true. 0x07 at 0x07 gives background level 3 and light status 1. 6 at 0x08
            // is the retention time.
            general[4] = 0x05;
            general[5] = 20;
            general[6] = 0x0C;
            general[7] = 0x07;
            general[8] = 6;
            // 0x12 reads as occupancy mode 2 and offset 4. 0x0B has bits 0, 1 and 3 set, which
            // matches override, switching and activate-regulation true and regulation false. The
            // bank holds one set of bytes, so every group reads these values and the test checks
            // index 4.
            host.Device.Bank(0x640D)[4] = 0x12;
            host.Device.Bank(0x640D)[5] = 0x0B;
            // From bit 0 up, 0x49 splits into the two-bit entries 1, 2, 0, 1. 0x06 gives
            // group-based links 2 and 1.
            host.Device.Bank(0x640E)[4] = 0x49;
            host.Device.Bank(0x640F)[4] = 0x06;

            var read = host.Read<ActiLumeModeViewModelData>();

            Assert.Empty(host.Errors);
            Assert.Equal(new[] { 5, 20, 4, 3, 1, 6 }, new[] { read.HoldTimer.Value, read.ProlongTimer.Value, read.GraceTimer.Value,
                read.ProlongTimeBackgroundLevel.Value, read.LightStatus.Value, read.RetentionTime.Value });
            Assert.True(read.GraceFading.Value);
            var group = read.GroupData.Parameters[4];
            Assert.Equal(new[] { 2, 4 }, new[] { group.OccupancyMode.Value, group.DaylightOffset.Value });
            Assert.Equal(new[] { true, true, false, true }, new[] { group.DaylightOverride.Value, group.DaylightSwitching.Value,
                group.DaylightRegulation.Value, group.ActivateDaylightRegulation.Value });
            Assert.Equal(new[] { 1, 2, 0, 1 }, read.ModeBasedLinkingValues.Parameters.Take(4).Select(p => p.Value));
            Assert.Equal(new[] { 2, 1 }, read.GroupBasedLinkingValues.Parameters.Select(p => p.Value));
            // Skip(6) must leave exactly two entries, so the read logs eight commands in all; the
            // three at positions 3 to 5 are not checked.
            Assert.Equal(new[] { "command 6402 70: 05 00", "command 6402 71: 01 05 00", "command 6402 71: 02 05 00" }, host.Log.Take(3));
            Assert.Equal(new[] { "command 6402 72: 05 00", "command 6402 73: 05 00" }, host.Log.Skip(6));
        }

        [Fact]
        public void Write_FullFunctionalityWritesEverythingAndCommitsEach()
        {
            var host = Start(true);
            Edited(host);

            host.Handler.WriteConfiguration();

            Assert.Empty(host.Errors);
            Assert.Equal(new byte[] { 0x15, 20, 0x0C, 0x07, 6 }, host.Device.Bank(0x640C).Skip(4).Take(5));
            Assert.Contains("write 640D 04: 12", host.Log);
            Assert.Contains("write 640D 05: 05", host.Log);
            // All five groups are committed with 05 01, edited or not.
            Assert.Equal(5, host.Log.Count(entry => entry.StartsWith("command 6402 71: ") && entry.EndsWith(" 05 01")));
            Assert.Equal(new byte[] { 0x08, 0, 0, 0 }, host.Device.Bank(0x640E).Skip(4).Take(4));
            Assert.Equal(0x06, host.Device.Bank(0x640F)[4]);
            // The last bank shows the order each write follows: select with 00, unlock, write,
            // commit with 01, lock.
            Assert.Equal(new[] { "command 6402 73: 05 00", "unlock 640F", "write 640F 04: 06", "command 6402 73: 05 01", "lock 640F" },
                host.Log.Skip(host.Log.Count - 5));
        }

        [Fact]
        public void Write_WithoutFullFunctionalityFourChannelsKeepTheDevicesRegulationBit()
        {
            var host = Start(false);
            Edited(host);
            // The device's 0x08 sets bit 3 of byte 0x05. The expected write 0x0D = 0x05 | 0x08
            // keeps that bit while writing the model's other flags.
            host.Device.Bank(0x640D)[5] = 0x08;

            host.Handler.WriteConfiguration();

            Assert.Empty(host.Errors);
            Assert.Equal(4, host.Log.Count(entry => entry.StartsWith("command 6402 71: ") && entry.EndsWith(" 05 01")));
            // Only four groups are committed, and group 05 is not even selected.
            Assert.DoesNotContain("command 6402 71: 05 05 00", host.Log);
            Assert.Contains("write 640D 05: 0D", host.Log);
            // Byte 0x06 of 0x640C (grace timer and fading), byte 0x08 (retention time) and all of
            // bank 0x640E are left untouched without full functionality.
            Assert.DoesNotContain(host.Log, entry => entry.StartsWith("write 640C 06") || entry.StartsWith("write 640C 08"));
            Assert.DoesNotContain(host.Log, entry => entry.Contains("640E"));
        }

        [Fact]
        public void Reset_SendsTheFourResetCommandsForTheMode()
        {
            var host = Start(true);

            host.Handler.ResetConfiguration();

            // A reset sends no unlock and no write, and its 0x71 command carries no group byte.
            Assert.Equal(new[] { "command 6402 70: 05 02", "command 6402 71: 05 02", "command 6402 72: 05 02", "command 6402 73: 05 02" }, host.Log);
        }

        [Fact]
        public void SaveAndLoad_GivesTheSameValuesWithAndWithoutFullFunctionality()
        {
            foreach (bool fullFunctionality in new[] { true, false })
            {
                var saved = Start(fullFunctionality);
                var model = Edited(saved);

                var loaded = (ActiLumeModeViewModelData)Harness.SaveAndLoad(saved, Start(fullFunctionality));

                Assert.True(loaded.EqualsViewModelFromDevice(model, true, true));
                Assert.Equal(4, loaded.GroupData.Parameters[1].DaylightOffset.Value);
                // Without full functionality the retention time does not come through save and
                // load, so the loaded model keeps its constructed 0 instead of the edited 6.
                Assert.Equal(fullFunctionality ? 6 : 0, loaded.RetentionTime.Value);
            }
        }
    }
}
