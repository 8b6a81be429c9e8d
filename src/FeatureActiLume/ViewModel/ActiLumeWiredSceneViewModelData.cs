/*
 * Feature view model for one scene of a wired device, holding five group entries inside one
 * container parameter stored under the GroupData key. The scene number and FullFunctionality flag
 * sit beside the parameters, and both the copy constructor and Copy carry them over. Device
 * comparison checks header fields selected by flags, then walks the groups, where the dim level
 * counts only when the behavior is manual. ApplyDeviceDefaults overwrites each group's values from
 * a device-specific defaults object, looked up by scene and group index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FeatureActiLume.ViewModelDefaults;
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults;
using FeatureGenerics.ViewModel;
using FeatureGenerics.ViewModel.Resources;
using NetworkLayout;

namespace FeatureActiLume.ViewModel
{
    public class ActiLumeWiredSceneViewModelData : FeatureViewModelWithFullFunctionality
    {
        /// <summary>
        /// Every model built here gets exactly this many groups; the comparison and
        /// ApplyDeviceDefaults index groups 0 to 4.
        /// </summary>
        protected const int NUMBER_OF_GROUPS = 5;
        private int _scene;

        public ActiLumeWiredSceneViewModelData(string featureId, string readableName, int scene, bool fullFunctionality,
            int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            HasEnabled = false;
            _scene = scene;
            FullFunctionality = fullFunctionality;
            InitializeParameterDictionary();
        }

        /// <summary>
        /// The fresh five-group dictionary must exist before base.Copy copies the source's values
        /// into it.
        /// </summary>
        private ActiLumeWiredSceneViewModelData(ActiLumeWiredSceneViewModelData model)
            : base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            _scene = model.Scene;
            FullFunctionality = model.FullFunctionality;
            InitializeParameterDictionary();
            base.Copy(model);
        }

        public int Scene => _scene;
        /// <summary>
        /// Resolved by key and cast on each access, so it always reflects the dictionary currently
        /// assigned to Parameters.
        /// </summary>
        public ContainerParameter<ActiLumeWiredSceneGroupData> GroupData 
            => (ContainerParameter<ActiLumeWiredSceneGroupData>) Parameters[Strings.GroupData];

        public override object Clone() { return new ActiLumeWiredSceneViewModelData(this); }

        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable,
            bool compareConfiguration)
        {
            if (!(other is ActiLumeWiredSceneViewModelData otherViewModelData))
                return false;

            // FeatureVersion is always compared; compareConfiguration adds the extension,
            // FullFunctionality and Scene, and compareEnable adds HasEnabled.
            var isEqual = FeatureVersion == otherViewModelData.FeatureVersion;
            if (compareConfiguration)
                isEqual &= FeatureIdExtension == otherViewModelData.FeatureIdExtension;
            if (compareEnable)
                isEqual &= HasEnabled == otherViewModelData.HasEnabled;
            if (compareConfiguration)
            {
                isEqual &= FullFunctionality == otherViewModelData.FullFunctionality;
                isEqual &= Scene == otherViewModelData.Scene;
            }

            if (!isEqual)
                return false;

            // Models with different group counts are unequal before any values are examined.
            if (GroupData.Parameters.Count != otherViewModelData.GroupData.Parameters.Count)
                return false;

            // Without full functionality no groups are compared, so two such models with matching
            // header fields and counts are equal whatever their group values; with it, groups 0 to
            // 4 are checked.
            var groups = FullFunctionality ? NUMBER_OF_GROUPS : 0;
            // Keeps the indexing in the loop below within range.
            if (GroupData.Parameters.Count < groups)
                return false;

            for (var i = 0; i < groups; i++)
            {
                var thisGroup = GroupData.Parameters[i];
                var otherGroup = otherViewModelData.GroupData.Parameters[i];

                isEqual &= thisGroup.DimBehavior.Equals(otherGroup.DimBehavior);

                // The level matters only when this group's behavior equals ManualDimLevelValue.
                // For example, with a non-manual behavior on both sides, levels 30 and 80 still
                // compare equal.
                if (thisGroup.DimBehavior.Value == ActiLumeWiredSceneViewModelDefaults.ManualDimLevelValue)
                    isEqual &= thisGroup.DimLevel.Equals(otherGroup.DimLevel);
            }

            return isEqual;
        }

        public override void Copy(FeatureViewModel model)
        {
            // Throws ArgumentException for any other model type.
            if (!(model is ActiLumeWiredSceneViewModelData otherActiLumeWiredSceneViewModelData))
                throw new ArgumentException(Strings.ModelIsNotOfCorrectType);

            // Scene and FullFunctionality are set before the parameter values are copied, and
            // ViewModelChanged is raised once at the end.
            _scene = otherActiLumeWiredSceneViewModelData.Scene;
            FullFunctionality = otherActiLumeWiredSceneViewModelData.FullFunctionality;
            base.Copy(otherActiLumeWiredSceneViewModelData);
            InvokeViewModelChanged(false);
        }

        /// <summary>
        /// Compares only FullFunctionality and Scene, ignoring group values and header fields.
        /// </summary>
        public override bool ExtendedEquals(FeatureViewModel other)
        {
            if (!(other is ActiLumeWiredSceneViewModelData otherViewModelData))
                return false;

            if (FullFunctionality != otherViewModelData.FullFunctionality)
                return false;

            return Scene == otherViewModelData.Scene;
        }

        /// <summary>
        /// Sealed, so the constructors' call always runs this version. It replaces the whole
        /// Parameters dictionary with a new container of five default groups.
        /// </summary>
        public sealed override void InitializeParameterDictionary()
        {
            var groupData = new ContainerParameter<ActiLumeWiredSceneGroupData>(Strings.GroupData, string.Empty);
            for (var i = 0; i < NUMBER_OF_GROUPS; i++)
            {
                groupData.Parameters.Add(new ActiLumeWiredSceneGroupData());
            }

            Parameters = new Dictionary<string, Parameter> { { Strings.GroupData, groupData } };
        }

        /// <summary>
        /// For each group index, it assigns the level and then the behavior from the defaults for
        /// this model's scene.
        /// </summary>
        internal void ApplyDeviceDefaults(FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.IActiLumeWiredSceneDeviceSpecificDefaults deviceDefaults)
        {
            for (var i = 0; i < NUMBER_OF_GROUPS; i++)
            {
                GroupData.Parameters[i].DimLevel.Value = deviceDefaults.GetDimLevel(_scene, i);

                GroupData.Parameters[i].DimBehavior.Value = deviceDefaults.GetDimBehavior(_scene, i);
            }
        }
    }
}
