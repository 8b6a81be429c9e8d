/*
 * Checks the scene plugin on a fresh Harness per test, built from item 1, the scene parameter
 * script, a version 2.0 device node and special parameters holding scene 3 and a
 * full-functionality flag. The tests cover editing the five-group model and its validity,
 * resetting defaults by node kind, reading and writing through the harness's command log and error
 * list, recalling the scene, and saving and loading. No state is shared between tests, and Model's
 * cast only holds for a harness that Start built around the scene plugin.
 */
using System;
using CommLayer.ActiLume.Translatables;
using FeatureActiLume.ViewModel;
using NetworkLayout;
using Utility;
using Xunit;

namespace FeatureActiLume.Tests
{
    public class SceneTests
    {
        private const int Scene = 3;

        /// <summary>
        /// The anonymous object's property names, Scene and FullFunctionality, are what the model
        /// takes up; the edit test reads the scene back as the constant 3.
        /// </summary>
        private static object Special(bool fullFunctionality) => Harness.Special(new { Scene, FullFunctionality = fullFunctionality });

        private static Harness Start(bool fullFunctionality)
        {
            // Only the version 2.0 device node is passed, so each harness model starts from the
            // device-node defaults that the defaults test shows as level 0 and daylight off.
            return new Harness(new FeatureActiLumeScene(), 1, Special(fullFunctionality), FeatureSet.ActiLumeScene.ParametersScriptId,
                new DeviceNode(DaliZentevikStrings.ID, "2.0"));
        }

        private static ActiLumeSceneViewModel Model(Harness host) => (ActiLumeSceneViewModel)host.Model;

        [Fact]
        public void Edit_FiveGroupsWithTheirDimLevelRange()
        {
            var full = Model(Start(true));
            Assert.True(full.FullFunctionality);
            Assert.False(Model(Start(false)).FullFunctionality);
            Assert.Equal(Scene, full.Scene);
            Assert.Equal(5, full.GroupData.Parameters.Count);

            // Group index 4 is the last of the five; daylight enable and override are set first,
            // then IsValid for the whole model flips between ResourceLoader.GetInt(21) and one
            // above it.
            var group = full.GroupData.Parameters[4];
            group.EnableDaylight.Value = true;
            group.OverrideDaylight.Value = true;
            group.DimLevel.Value = ResourceLoader.GetInt(21);
            Assert.True(full.IsValid);
            group.DimLevel.Value = ResourceLoader.GetInt(21) + 1;
            Assert.False(full.IsValid);
        }

        [Fact]
        public void Defaults_DeviceNodeResetsTheGroupsOtherNodesKeepTheModel()
        {
            var plugin = new FeatureActiLumeScene();
            var model = (ActiLumeSceneViewModel)plugin.GetViewModel(1, specialParametersObject: Special(true));
            model.GroupData.Parameters[2].DimLevel.Value = 7;
            model.GroupData.Parameters[2].EnableDaylight.Value = true;

            // A network node leaves the edited level 7 in place; only the device node at the next
            // call sets group 2 back to level 0 with daylight off.
            plugin.InitializeViewModel(null, model, new NetworkNode(DaliZentevikStrings.ID));
            Assert.Equal(7, model.GroupData.Parameters[2].DimLevel.Value);

            plugin.InitializeViewModel(null, model, new DeviceNode(DaliZentevikStrings.ID, "2.0"));
            Assert.Equal(0, model.GroupData.Parameters[2].DimLevel.Value);
            Assert.False(model.GroupData.Parameters[2].EnableDaylight.Value);
        }

        [Fact]
        public void Read_SelectsTheFirstChannelThenTheHiddenValueRowSizeStopsIt()
        {
            var host = Start(true);

            var read = host.Read<ActiLumeSceneViewModelData>();

            // The row is built as GetInt(5) values for the three columns; the stand-in's 5 values
            // do not fit, so the read stops after the first channel and reports it.
            Assert.Single(host.Errors);
            // One command reaches the log before the read stops, and group 0's level in the
            // returned data stays 0.
            Assert.Equal(new[] { "command 0031 3E: 02 00 03 00 00" }, host.Log);
            Assert.Equal(0, read.GroupData.Parameters[0].DimLevel.Value);
        }

        [Fact]
        public void Write_TheHiddenValueEntryCountRefusesTheFiveGroups()
        {
            var host = Start(true);

            host.Handler.WriteConfiguration();

            // The script asks for GetInt(7) entries and the handler gives one per group (five).
            Assert.Single(host.Errors);
            // The refusal comes before any command is sent, so nothing is logged.
            Assert.Empty(host.Log);
        }

        [Fact]
        public void Recall_SendsTheSceneCommand()
        {
            var host = Start(true);

            host.Handler.ResetConfiguration();

            Assert.Empty(host.Errors);
            // Recall goes through ResetConfiguration and logs one command to 0031 with code 3E,
            // without errors.
            Assert.Equal(new[] { "command 0031 3E: 03 00 04 00" }, host.Log);
        }

        [Fact]
        public void SaveAndLoad_GivesTheSameValuesWithFullFunctionality()
        {
            var saved = Start(true);
            var model = Model(saved);
            model.GroupData.Parameters[1].DimLevel.Value = 9;
            model.GroupData.Parameters[4].OverrideDaylight.Value = true;

            // A second full-functionality harness is the load target, so the loaded values can
            // only come from the saved file.
            var loaded = (ActiLumeSceneViewModelData)Harness.SaveAndLoad(saved, Start(true));

            // EqualsViewModelFromDevice compares the loaded data with the edited model, and group
            // 1's level 9 is then checked directly.
            Assert.True(loaded.EqualsViewModelFromDevice(model, true, true));
            Assert.Equal(9, loaded.GroupData.Parameters[1].DimLevel.Value);
        }

        [Fact]
        public void Save_WithoutFullFunctionalityTheHiddenValueGroupCountOverrunsTheGroups()
        {
            var host = Start(false);

            // Without full functionality GetInt(8) groups are saved, more than the model's five.
            Assert.Throws<ArgumentOutOfRangeException>(() => host.File.GetFeatureData(true));
        }
    }
}
