/*
 * Checks the wired scene plugin on a harness for scene 3 and a version 4.0 device node. Each
 * group's dim setting is one byte at offset 8 of bank 0x6444: 0xFE gives behaviour 0, 0xFF
 * behaviour 1, and any other byte behaviour 2 with that byte as level. Reads and writes go channel
 * by channel, each starting with command 643D code 74 carrying the channel, scene 3 and 00. Writes
 * then unlock, write the byte and repeat that command with 01 before the lock.
 */
using System.Linq;
using CommLayer.ActiLume.Translatables;
using FeatureActiLume.ViewModel;
using FeatureActiLume.ViewModelDefaults;
using NetworkLayout;
using Utility;
using Xunit;

namespace FeatureActiLume.Tests
{
    public class WiredSceneTests
    {
        private const int Scene = 3;

        private static object Special(bool fullFunctionality) => Harness.Special(new { Scene, FullFunctionality = fullFunctionality });

        private static Harness Start(bool fullFunctionality)
        {
            // Every harness is built for a device node, so its groups start from the device
            // defaults the defaults test shows as behaviour 0 and level 0.
            return new Harness(new FeatureActiLumeWiredScene(), 1, Special(fullFunctionality), FeatureSet.ActiLumeWiredScene.ParametersScriptId,
                new DeviceNode(DaliZentevikStrings.ID, "4.0"));
        }

        private static ActiLumeWiredSceneViewModel Model(Harness host) => (ActiLumeWiredSceneViewModel)host.Model;

        /// <summary>Groups 0 to 2 set to the script's automatic, ignore and manual behaviours.</summary>
        private static ActiLumeWiredSceneViewModel Edited(Harness host)
        {
            var model = Model(host);
            // Group 0 keeps behaviour 0, so groups 0 to 2 hold behaviours 0, 1 and 2 and are
            // written as FE, FF and 09.
            model.GroupData.Parameters[1].DimBehavior.Value = 1;
            model.GroupData.Parameters[2].DimBehavior.Value = 2;
            model.GroupData.Parameters[2].DimLevel.Value = 9;
            return model;
        }

        [Fact]
        public void Edit_FiveGroupsWithDimBehaviourAndLevelRanges()
        {
            var full = Model(Start(true));
            Assert.True(full.FullFunctionality);
            Assert.False(Model(Start(false)).FullFunctionality);
            Assert.Equal(Scene, full.Scene);
            Assert.Equal(5, full.GroupData.Parameters.Count);

            var group = full.GroupData.Parameters[4];
            // The highest DimBehaviors key and MaxDimLevel are both accepted; one above
            // MaxDimLevel makes IsValid false.
            group.DimBehavior.Value = ActiLumeWiredSceneViewModelDefaults.DimBehaviors.Keys.Max();
            group.DimLevel.Value = ActiLumeWiredSceneViewModelDefaults.MaxDimLevel;
            Assert.True(full.IsValid);
            group.DimLevel.Value = ActiLumeWiredSceneViewModelDefaults.MaxDimLevel + 1;
            Assert.False(full.IsValid);
        }

        [Fact]
        public void Defaults_DeviceNodeResetsTheGroupsOtherNodesKeepTheModel()
        {
            var plugin = new FeatureActiLumeWiredScene();
            var model = (ActiLumeWiredSceneViewModel)plugin.GetViewModel(1, specialParametersObject: Special(true));
            model.GroupData.Parameters[3].DimBehavior.Value = 2;
            model.GroupData.Parameters[3].DimLevel.Value = 7;

            // A network node keeps the edited level 7; the device node below resets both level and
            // behaviour of group 3 to 0.
            plugin.InitializeViewModel(null, model, new NetworkNode(DaliZentevikStrings.ID));
            Assert.Equal(7, model.GroupData.Parameters[3].DimLevel.Value);

            plugin.InitializeViewModel(null, model, new DeviceNode(DaliZentevikStrings.ID, "4.0"));
            Assert.Equal(0, model.GroupData.Parameters[3].DimLevel.Value);
            Assert.Equal(0, model.GroupData.Parameters[3].DimBehavior.Value);
        }

        [Fact]
        public void Read_MarkersGiveTheAutomaticBehavioursAnyOtherByteAManualLevel()
        {
            var host = Start(true);
            // The one bank byte is rewritten before each read, so every group in the returned data
            // shows that case; 0x11 reads as level 17.
            foreach (var (stored, behaviour, level) in new[] { (0xFE, 0, 0), (0xFF, 1, 0), (0x11, 2, 17) })
            {
                host.Device.Bank(0x6444)[8] = (byte)stored;

                var read = host.Read<ActiLumeWiredSceneViewModelData>();

                // Every group is compared as a (behaviour, level) pair, so a behaviour that fits
                // with a stray level also fails.
                Assert.All(read.GroupData.Parameters, group => Assert.Equal((behaviour, level), (group.DimBehavior.Value, group.DimLevel.Value)));
            }
            Assert.Empty(host.Errors);
            // The three reads append to one log; its first entries name channels 1 and 2, and the
            // 15 entries are five per read, one per channel.
            Assert.Equal(new[] { "command 643D 74: 01 03 00", "command 643D 74: 02 03 00" }, host.Log.Take(2));
            Assert.Equal(15, host.Log.Count);
        }

        [Fact]
        public void Write_EachChannelGetsItsMarkerOrLevelCommittedAndLocked()
        {
            var host = Start(true);
            Edited(host);

            host.Handler.WriteConfiguration();

            Assert.Empty(host.Errors);
            // Each of the first three channels takes five entries, with its byte at offset 08: FE
            // and FF for behaviours 0 and 1, and level 9 as 09.
            Assert.Equal(new[]
            {
                "command 643D 74: 01 03 00", "unlock 6444", "write 6444 08: FE", "command 643D 74: 01 03 01", "lock 6444",
                "command 643D 74: 02 03 00", "unlock 6444", "write 6444 08: FF", "command 643D 74: 02 03 01", "lock 6444",
                "command 643D 74: 03 03 00", "unlock 6444", "write 6444 08: 09", "command 643D 74: 03 03 01", "lock 6444"
            }, host.Log.Take(15));
            // Five channels with five entries each give 25.
            Assert.Equal(25, host.Log.Count);
        }

        [Fact]
        public void Recall_SendsTheSceneRecallCommand()
        {
            var host = Start(true);

            host.Handler.ResetConfiguration();

            // Recall logs one command, code 74 with scene 03 and 02, and writes no bank.
            Assert.Equal(new[] { "command 643D 74: 03 02" }, host.Log);
        }

        [Fact]
        public void SaveAndLoad_GivesTheSameValues()
        {
            var saved = Start(true);
            var model = Edited(saved);

            var loaded = (ActiLumeWiredSceneViewModelData)Harness.SaveAndLoad(saved, Start(true));

            Assert.True(loaded.EqualsViewModelFromDevice(model, true, true));
            Assert.Equal(new[] { 0, 1, 2 }, loaded.GroupData.Parameters.Take(3).Select(group => group.DimBehavior.Value));
            Assert.Equal(9, loaded.GroupData.Parameters[2].DimLevel.Value);
        }
    }
}
