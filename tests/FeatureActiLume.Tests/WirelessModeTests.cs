/*
 * Tests the ActiLume wireless-mode plugin through a Harness that wraps a simulated device, a
 * configuration handler and a feature file. Start builds a harness for a feature version and mode,
 * and Model casts the harness's view model so a test can set values before writing or saving. The
 * tests check view model creation and range checks, per-node defaults, reading bank bytes into a
 * separate data object, and the command, unlock, write and lock order of a write. They also check
 * that an out-of-range value is refused, and that save/load round trips work, including conversion
 * between versions one and two.
 */
using System;
using System.Linq;
using FeatureActiLume.ViewModel;
using FeatureActiLume.ViewModelDefaults;
using FeatureGenerics.DataHandler;
using NetworkLayout;
using Utility;
using Xunit;

namespace FeatureActiLume.Tests
{
    public class WirelessModeTests
    {
        /// <summary>
        /// Mode is passed as the special parameters object. It comes back as Mode and
        /// FeatureIdExtension and appears as the "05" byte in every logged command.
        /// </summary>
        private const int Mode = 5;

        private static Harness Start(int version = 2, int mode = Mode)
        {
            // Version 1 uses the wireless-mode read script id; any other version falls back to the
            // general parameters script id.
            string scriptId = version == 1
                ? FeatureSet.ActiLumeWirelessMode.ReadLitePVersionScriptId
                : FeatureSet.ActiLumeGeneral.ParametersScriptId;
            return new Harness(new FeatureActiLumeWirelessMode(), version, mode, scriptId);
        }

        private static ActiLumeWirelessModeViewModel Model(Harness host) => (ActiLumeWirelessModeViewModel)host.Model;

        [Fact]
        public void Edit_ViewModelHasRangesInfiniteFlagAndOneGroup()
        {
            var plugin = new FeatureActiLumeWirelessMode();
            // Without a special parameters object the plugin returns no view model.
            Assert.Null(plugin.GetViewModel(1));

            var first = (ActiLumeWirelessModeViewModel)plugin.GetViewModel(1, specialParametersObject: Mode);
            var second = (ActiLumeWirelessModeViewModel)plugin.GetViewModel(2, specialParametersObject: Mode);
            Assert.Equal(Mode, first.Mode);
            Assert.Equal(Mode, first.FeatureIdExtension);
            // Retention time exists only for version 2: the version-1 model reports false and the
            // version-2 model true.
            Assert.False(first.HasRetentionTime);
            Assert.True(second.HasRetentionTime);
            Assert.False(first.ProlongTimeInfinite.Value);
            Assert.Single(first.GroupData.Parameters);

            // MaxHoldTimer is an inclusive bound, so the model stays valid at the maximum and
            // becomes invalid at maximum plus one.
            first.HoldTimer.Value = ActiLumeWirelessModeViewModelDefaults.MaxHoldTimer;
            Assert.True(first.IsValid);
            first.HoldTimer.Value = ActiLumeWirelessModeViewModelDefaults.MaxHoldTimer + 1;
            Assert.False(first.IsValid);
        }

        [Fact]
        public void Defaults_DeviceNodeGetsTheOccupancyDefaultOtherNodesKeepTheModel()
        {
            var plugin = new FeatureActiLumeWirelessMode();
            var model = (ActiLumeWirelessModeViewModel)plugin.GetViewModel(2, specialParametersObject: Mode);

            // A plain NetworkNode leaves occupancy mode at 0; only a DeviceNode gets occupancy
            // mode 2 and the minimum hold timer.
            plugin.InitializeViewModel(null, model, new NetworkNode(StringDecoder.Decode(27894)));
            Assert.Equal(0, model.GroupData.Parameters[0].OccupancyMode.Value);

            plugin.InitializeViewModel(null, model, new DeviceNode(StringDecoder.Decode(27894), "8.2.3"));
            Assert.Equal(2, model.GroupData.Parameters[0].OccupancyMode.Value);
            Assert.Equal(ActiLumeWirelessModeViewModelDefaults.MinHoldTimer, model.HoldTimer.Value);
            Assert.True(model.IsValid);

            // A null view model is rejected with ArgumentException rather than ignored.
            Assert.Throws<ArgumentException>(() => plugin.InitializeViewModel(null, null, Harness.Node));
        }

        [Fact]
        public void Read_BankBytesReachTempModelProlong255IsInfiniteAndOccupancy4StaysFour()
        {
            var host = Start();
            // Bank returns the byte array behind a device bank, so setting bytes here fixes what
            // Read will find at each offset.
            byte[] settings = host.Device.Bank(0x6440);
            settings[0x04] = 12;
            // 0xff in the prolong byte reads back as ProlongTimeInfinite true with ProlongTimer 0.
            settings[0x07] = 0xff;
            // The byte 0x03 here reads back as LightStatus 1.
            settings[0x09] = 0x03;
            settings[0x0A] = 20;
            // With 0x0E left at zero, the 17 at 0x0F reads back as CalibratedSetpoint 17.
            settings[0x0E] = 0x00;
            settings[0x0F] = 17;
            // Group occupancy lives at offset 4 of bank 0x6441; the value 4 reads back unchanged.
            host.Device.Bank(0x6441)[0x04] = 0x04;
            host.Device.Bank((ushort)ResourceLoader.GetInt(68))[ResourceLoader.GetInt(3)] = 4;

            // Read fills a new data object and leaves the harness model untouched, which is why
            // its HoldTimer is still 0 below.
            var read = host.Read<ActiLumeWirelessModeViewModelData>();

            Assert.Empty(host.Errors);
            Assert.Equal(12, read.HoldTimer.Value);
            Assert.True(read.ProlongTimeInfinite.Value);
            Assert.Equal(0, read.ProlongTimer.Value);
            Assert.Equal(1, read.LightStatus.Value);
            Assert.Equal(20, read.ProlongTimeBackgroundLevel.Value);
            Assert.Equal(17, read.CalibratedSetpoint.Value);
            Assert.Equal(4, read.RetentionTime.Value);
            Assert.Equal(4, read.GroupData.Parameters[0].OccupancyMode.Value);
            Assert.Equal(0, Model(host).HoldTimer.Value);
            Assert.Equal("command 643D 70: 05 00", host.Log[0]);
        }

        [Fact]
        public void Write_DeviceHoldsTheValuesAndTheCommandsCommit()
        {
            var host = Start();
            var model = Model(host);
            model.HoldTimer.Value = 9;
            model.ProlongTimer.Value = 3;
            model.CalibratedSetpoint.Value = 18;
            model.RetentionTime.Value = 7;
            model.GroupData.Parameters[0].OccupancyMode.Value = 4;

            // Writing goes through the handler, which wraps each bank in a mode command and an
            // unlock/lock pair.
            host.Handler.WriteConfiguration();

            Assert.Empty(host.Errors);
            byte[] settings = host.Device.Bank(0x6440);
            Assert.Equal(new byte[] { 9, 3, 18 }, new[] { settings[0x04], settings[0x07], settings[0x0F] });
            Assert.Equal(7, host.Device.Bank((ushort)ResourceLoader.GetInt(68))[ResourceLoader.GetInt(3)]);
            Assert.Equal(4, host.Device.Bank(0x6441)[0x04]);
            // The 6440 block opens with the command ending 00 and an unlock; six write entries
            // follow before the command ending 01 and the lock.
            Assert.Equal(new[] { "command 643D 70: 05 00", "unlock 6440" }, host.Log.Take(2));
            Assert.Equal(new[] { "command 643D 70: 05 01", "lock 6440" }, host.Log.Skip(8).Take(2));
            // The group bank comes last, using command 71 with an extra leading 01 byte.
            Assert.Equal(new[] { "command 643D 71: 01 05 00", "unlock 6441", "write 6441 04: 04", "command 643D 71: 01 05 01", "lock 6441" },
                host.Log.Skip(10));
        }

        [Fact]
        public void Write_OutOfRangeValueIsRefusedBeforeAnythingIsWritten()
        {
            var host = Start();
            Model(host).HoldTimer.Value = ActiLumeWirelessModeViewModelDefaults.MaxHoldTimer + 1;

            host.Handler.WriteConfiguration();

            // The invalid hold timer yields one error and keeps every 6440 entry out of the log,
            // while the group bank is still written with its default occupancy 2.
            Assert.Single(host.Errors);
            Assert.DoesNotContain(host.Log, entry => entry.Contains("6440"));
            Assert.Contains("write 6441 04: 02", host.Log);
        }

        [Fact]
        public void SaveAndLoad_GivesTheSameValues()
        {
            var saved = Start();
            var model = Model(saved);
            model.HoldTimer.Value = 9;
            model.ProlongTimeInfinite.Value = true;
            model.RetentionTime.Value = 7;

            var loaded = (ActiLumeWirelessModeViewModelData)Harness.SaveAndLoad(saved, Start());

            Assert.Equal(9, loaded.HoldTimer.Value);
            Assert.True(loaded.ProlongTimeInfinite.Value);
            Assert.Equal(7, loaded.RetentionTime.Value);
            // Occupancy was never set, so the loaded value is the default 2 from Start.
            Assert.Equal(2, loaded.GroupData.Parameters[0].OccupancyMode.Value);
            Assert.True(loaded.EqualsViewModelFromDevice(model, true, true));
        }

        [Fact]
        public void Save_InvalidModelSavesNoItemsAndReportsAnError()
        {
            var host = Start();
            Model(host).CalibratedSetpoint.Value = ActiLumeWirelessModeViewModelDefaults.MaxCalibratedSetpoint + 1;

            // Saving an invalid model produces no item data and reports a single error.
            FeatureData data = host.File.GetFeatureData(true);

            Assert.Empty(data.ItemData);
            Assert.Single(host.Errors);
        }

        [Fact]
        public void Load_ConvertsBetweenVersionOneAndTwo()
        {
            var first = Start(version: 1);
            Model(first).HoldTimer.Value = 9;

            var second = (ActiLumeWirelessModeViewModelData)Harness.SaveAndLoad(first, Start(version: 2));
            Assert.Equal(9, second.HoldTimer.Value);
            // Version 1 has no retention time, so converting up to version 2 gives 0.
            Assert.Equal(0, second.RetentionTime.Value);

            var back = Start(version: 2);
            Model(back).HoldTimer.Value = 11;
            Model(back).RetentionTime.Value = 7;
            FeatureData data = back.File.GetFeatureData(true);
            var again = (ActiLumeWirelessModeViewModelData)Start(version: 1).File.SetFeatureData(data, true, true);
            // Loading into a version-1 file rewrites data in place: its version becomes 1 and the
            // RetentionTime column is dropped, while HoldTimer survives.
            Assert.Equal(1, data.FeatureVersion);
            Assert.False(data.ItemData[FeatureSet.ActiLumeWirelessMode.GeneralValues].FeatureData.Columns
                .Contains(FeatureSet.ActiLumeWirelessMode.RetentionTime));
            Assert.Equal(11, again.HoldTimer.Value);
        }
    }
}
