/*
 * Checks the general feature plug-in: the ranges its view model enforces, which node kinds receive
 * factory defaults, how a read turns the bytes of memory bank 0x640B into settings, what a write
 * logs on the device, and whether saved feature data loads back. Tests use Harness, which builds
 * the view model, initialises it for a node and joins the data handler to the script over a device
 * whose banks and log the tests inspect. Each test builds its own harness, so device state never
 * carries from one test to the next.
 */
using CommLayer.ActiLume.Translatables;
using FeatureActiLume.ViewModel;
using FeatureGenerics.DataHandler;
using NetworkLayout;
using Utility;
using Xunit;

namespace FeatureActiLume.Tests
{
    public class GeneralTests
    {
        /// <summary>
        /// Harness passes this one object to both GetViewModel and GetScript, so the view model and
        /// the script see the same FullFunctionality flag.
        /// </summary>
        private static object Special(bool fullFunctionality) => Harness.Special(new { FullFunctionality = fullFunctionality });

        /// <summary>A model with every value in range, the device defaults' setpoint replaced.</summary>
        private static Harness Start(bool fullFunctionality)
        {
            // The node is Harness's default DeviceNode, so InitializeViewModel loads factory
            // defaults before the assignments below. OccupancySharing is not assigned here and
            // keeps whatever those defaults gave.
            var host = new Harness(new FeatureActiLumeGeneral(), 1, Special(fullFunctionality), FeatureSet.ActiLumeGeneral.ParametersScriptId);
            var model = Model(host);
            model.Region.Value = 1;
            model.Mode.Value = 7;
            model.CalibratedSetpoint.Value = 12;
            model.Configuration.Value = 2;
            // By the expected write value 0x0E, SendHvacMessages is bit 2 and WalkTest is bit 3 of
            // byte 0x0B. The value 2 sits in the low two bits.
            model.SendHvacMessages.Value = true;
            // Fade time 5 and burn-in true share byte 0x08 as (5 << 1) | 1 = 0x0B in the expected
            // write.
            model.FadeTime.Value = 5;
            model.IrChannel.Value = 3;
            model.BurnIn.Value = true;
            model.WalkTest.Value = true;
            return host;
        }

        private static ActiLumeGeneralViewModel Model(Harness host) => (ActiLumeGeneralViewModel)host.Model;

        [Fact]
        public void Edit_ViewModelRangesWithAndWithoutFullFunctionality()
        {
            // InitializeViewModel is never called here, so these checks see only what GetViewModel
            // builds.
            var plugin = new FeatureActiLumeGeneral();
            var full = (ActiLumeGeneralViewModel)plugin.GetViewModel(1, specialParametersObject: Special(true));
            var limited = (ActiLumeGeneralViewModel)plugin.GetViewModel(1, specialParametersObject: Special(false));
            Assert.True(full.FullFunctionality);
            Assert.False(limited.FullFunctionality);

            // With full functionality, mode 18 and fade time 17 pass, while fade time 18, mode 0
            // and setpoint 19 fail. So 17 is the highest fade time and mode 0 lies below the mode
            // range.
            full.Mode.Value = 18;
            full.FadeTime.Value = 17;
            Assert.True(full.IsValid);
            full.FadeTime.Value = 18;
            Assert.False(full.FadeTime.IsValid);
            full.Mode.Value = 0;
            Assert.False(full.Mode.IsValid);
            full.CalibratedSetpoint.Value = 19;
            Assert.False(full.CalibratedSetpoint.IsValid);
        }

        [Fact]
        public void Defaults_DeviceNodeGetsTheFactoryDefaultsOtherNodesKeepTheModel()
        {
            var plugin = new FeatureActiLumeGeneral();
            var model = (ActiLumeGeneralViewModel)plugin.GetViewModel(1, specialParametersObject: Special(true));

            // A plain NetworkNode is not a DeviceNode, so no defaults are applied and the
            // constructed mode 0 stays.
            plugin.InitializeViewModel(null, model, new NetworkNode(DaliZentevikStrings.ID));
            Assert.Equal(0, model.Mode.Value);

            plugin.InitializeViewModel(null, model, new DeviceNode(DaliZentevikStrings.ID, "2.0"));
            Assert.Equal(new[] { 0, 2, 21, 2, 2, 2, 0 }, new[] { model.Region.Value, model.Mode.Value, model.CalibratedSetpoint.Value,
                model.Configuration.Value, model.OccupancySharing.Value, model.FadeTime.Value, model.IrChannel.Value });
            Assert.False(model.BurnIn.Value || model.WalkTest.Value || model.SendHvacMessages.Value);
            // The defaults' calibrated setpoint 21 lies above the view model's range 0..18.
            Assert.False(model.CalibratedSetpoint.IsValid);
        }

        [Fact]
        public void Read_AllTenSettingsReachTempModel()
        {
            var host = Start(true);
            byte[] bank = host.Device.Bank(0x640B);
            bank[0x04] = 1;
            bank[0x05] = 9;
            // Byte 0x06 is left at 0, so the big-endian pair at 0x06 and 0x07 gives setpoint 14;
            // the write test shows 12 going out as 00 0C.
            bank[0x07] = 14;
            // 0x0A is 5 << 1 with bit 0 clear: fade time 5, burn-in false.
            bank[0x08] = 0x0A;
            bank[0x09] = 4;
            bank[0x0A] = 1;
            // 0x09 sets walk test in bit 3 and the value 1 in bits 0 to 1; bit 2, send HVAC
            // messages, is clear.
            bank[0x0B] = 0x09;

            var read = host.Read<ActiLumeGeneralViewModelData>();

            Assert.Empty(host.Errors);
            Assert.Equal(new[] { 1, 9, 14, 5, 4, 1, 1 }, new[] { read.Region.Value, read.Mode.Value, read.CalibratedSetpoint.Value,
                read.FadeTime.Value, read.IrChannel.Value, read.OccupancySharing.Value, read.Configuration.Value });
            Assert.False(read.SendHvacMessages.Value);
            Assert.False(read.BurnIn.Value);
            Assert.True(read.WalkTest.Value);
        }

        [Fact]
        public void Write_FullFunctionalityWritesTheFadeTimeAndSendsTheSettingsCommand()
        {
            var host = Start(true);

            host.Handler.WriteConfiguration();

            Assert.Empty(host.Errors);
            // The whole write runs inside one unlock/lock pair of bank 0x640B, with bytes in
            // address order. The command to 0x6402 comes after the last write and before the lock.
            Assert.Equal(new[]
            {
                "unlock 640B", "write 640B 04: 01", "write 640B 05: 07", "write 640B 06: 00 0C", "write 640B 08: 0B",
                "write 640B 09: 03", "write 640B 0A: 02", "write 640B 0B: 0E", "command 6402 6F: 01", "lock 640B"
            }, host.Log);
        }

        [Fact]
        public void Write_WithoutFullFunctionalityKeepsTheFadeTimeTheDeviceHolds()
        {
            var host = Start(false);
            host.Device.Bank(0x640B)[0x08] = 0x08;
            Model(host).SendHvacMessages.Value = false;

            host.Handler.WriteConfiguration();

            Assert.Empty(host.Errors);
            // The byte keeps the device's 0x08 even though the model's fade time 5 and burn-in
            // true would make 0x0B, so that byte is not written from the model.
            Assert.Equal(0x08, host.Device.Bank(0x640B)[0x08]);
        }

        [Fact]
        public void SaveAndLoad_GivesTheSameValuesAndLimitedDataLoadsIntoAFullModel()
        {
            var full = Start(true);
            var loaded = (ActiLumeGeneralViewModelData)Harness.SaveAndLoad(full, Start(true));
            Assert.True(loaded.EqualsViewModelFromDevice(Model(full), true, true));

            var limited = Start(false);
            Model(limited).Mode.Value = 11;
            FeatureData data = limited.File.GetFeatureData(true);
            Assert.False(data.ItemData[FeatureSet.ActiLumeGeneral.Values].FeatureData.Columns.Contains(FeatureSet.ActiLumeGeneral.FadeTime));

            var target = Start(true);
            // The limited data has no fade-time column, so the target's own fade time 1 survives
            // the load while mode 11 comes from the data.
            Model(target).FadeTime.Value = 1;
            loaded = (ActiLumeGeneralViewModelData)target.File.SetFeatureData(data, true, true);
            Assert.Equal(11, loaded.Mode.Value);
            Assert.Equal(1, loaded.FadeTime.Value);
            Assert.True(loaded.IsValid);
        }
    }
}
