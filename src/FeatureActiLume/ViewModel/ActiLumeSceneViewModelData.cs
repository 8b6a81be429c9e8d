/*
 * The view model for one ActiLume scene. It holds the scene number, a full-functionality flag and
 * a single "GroupData" container with five scene groups. Every constructor rebuilds the parameter
 * dictionary with fresh groups. The clone constructor then copies values into those groups through
 * the base Copy. Comparison against a device model checks metadata and, when asked, the settings
 * of four or five groups depending on the flag. ApplyDeviceDefaults writes per-scene, per-group
 * defaults into all five groups.
 */
using FeatureActiLume.ViewModelDefaults;
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults;
using FeatureGenerics;
using FeatureGenerics.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FeatureActiLume.ViewModel
{
    /// <summary>
    /// Indicates mutability (or lack of mutability) in an ActiLume Scene model.
    /// For information about the usage of this object, see <strong>viewModelUsageDetails fb149115</strong> in the <see cref="FeatureGenerics.ViewModel"/> namespace.
    /// </summary>
    public class ActiLumeSceneViewModelData : FeatureViewModelWithFullFunctionality
    {
        /// <summary>
        /// This many groups are always created and filled with defaults. When FullFunctionality is
        /// false, only the first four are compared.
        /// </summary>
        protected const int NUMBER_OF_GROUPS = 5;
        private int _scene;

        #region Constructors

        public ActiLumeSceneViewModelData(string featureId, string readableName, int scene, bool fullFunctionality, int featureVersion = 1, int? featureIdExtension = default(int?))
          : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            HasEnabled = false;
            _scene = scene;
            FullFunctionality = fullFunctionality;
            // This must run before GroupData is read, because that property looks up the
            // "GroupData" key in the dictionary built here.
            InitializeParameterDictionary();
        }

        private ActiLumeSceneViewModelData(ActiLumeSceneViewModelData model)
          : base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            _scene = model.Scene;
            FullFunctionality = model.FullFunctionality;
            // Fresh groups are created first so that base.Copy has matching targets to copy the
            // source values into.
            InitializeParameterDictionary();
            base.Copy(model);
        }

        #endregion

        #region Properties

        public int Scene
        {
            get { return _scene; }
        }

        public ContainerParameter<ActiLumeSceneGroupData> GroupData
        {
            get
            {
                // The cast throws if the "GroupData" entry has been replaced with something other
                // than this container type.
                return (ContainerParameter<ActiLumeSceneGroupData>)this.Parameters["GroupData"];
            }
        }
        #endregion

        #region Methods

        public override object Clone()
        {
            return new ActiLumeSceneViewModelData(this);
        }

        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            ActiLumeSceneViewModelData otherToBeCompared = other as ActiLumeSceneViewModelData;

            if (otherToBeCompared == null)
                return false;

            // The metadata must match even when neither enable state nor configuration is
            // compared.
            var isSame = (HasEnabled == otherToBeCompared.HasEnabled) && (FeatureVersion == otherToBeCompared.FeatureVersion) && (FullFunctionality == otherToBeCompared.FullFunctionality) && (Scene == otherToBeCompared.Scene);

            if (compareEnable)
                isSame &= FeatureEnabled == otherToBeCompared.FeatureEnabled;

            if (compareConfiguration)
            {
                ActiLumeSceneGroupData otherGroup;

                // A group count mismatch returns false at once, whatever the other checks found.
                if (GroupData.Parameters.Count != otherToBeCompared.GroupData.Parameters.Count)
                    return false;

                // For example, with FullFunctionality true all 5 groups are compared. With it
                // false the loop checks groups 0 to 3 and ignores group 4.
                var numberOfGroups = FullFunctionality ? NUMBER_OF_GROUPS : 4;
                // This guards the indexing below when the container holds fewer groups than will
                // be compared.
                if (GroupData.Parameters.Count < numberOfGroups)
                    return false;

                int i = 0;
                while (i < numberOfGroups)
                {
                    ActiLumeSceneGroupData thisGroup = GroupData.Parameters[i];
                    otherGroup = otherToBeCompared.GroupData.Parameters[i];
                    isSame &= thisGroup.EnableDaylight.Equals(otherGroup.EnableDaylight);
                    isSame &= thisGroup.DimLevel.Equals(otherGroup.DimLevel);
                    isSame &= thisGroup.OverrideDaylight.Equals(otherGroup.OverrideDaylight);
                    ++i;
                }
            }
            return isSame;
        }

        public override void Copy(FeatureViewModel model)
        {
            ActiLumeSceneViewModelData data = model as ActiLumeSceneViewModelData;

            // A null or differently typed model throws ArgumentException with the null-view-model
            // message.
            if (data == null)
                throw new ArgumentException(FeatureGenericStrings.Validator_ViewModelIsNull);

            _scene = data.Scene;
            FullFunctionality = data.FullFunctionality;
            // The scene number and the flag are set before base.Copy, so they are already in place
            // when the change event below fires.
            base.Copy(data);

            InvokeViewModelChanged(false);
        }

        /// <summary>
        /// Compares the full functionality flag and the scene number.
        /// </summary>
        /// <param name="other">Scene to compare with</param>
        /// <returns>Returns whether the Scenes are the same or not.</returns>
        public override bool ExtendedEquals(FeatureViewModel other)
        {
            if (other is ActiLumeSceneViewModelData otherToBeCompared)
            {
                if (this.FullFunctionality != otherToBeCompared.FullFunctionality)
                {
                    return false;
                }

                // Only the flag and the scene number are compared here. Group settings are
                // ignored.
                return this.Scene == otherToBeCompared.Scene;
            }
            return false;
        }

        /// <summary>
        /// Initialize the Scene parameters.
        /// </summary>
        public sealed override void InitializeParameterDictionary()
        {
            // Every call replaces the whole Parameters dictionary with five new groups, which
            // discards any earlier group values.
            ContainerParameter<ActiLumeSceneGroupData> scenesGroupsParameter = new ContainerParameter<ActiLumeSceneGroupData>("GroupData", string.Empty);
            for (int i = 0; i < NUMBER_OF_GROUPS; i++)
            {
                scenesGroupsParameter.Parameters.Add(new ActiLumeSceneGroupData());
            }

            Parameters = new Dictionary<string, Parameter>
            {
                { "GroupData", scenesGroupsParameter }
            };
        }
        #endregion

        internal void ApplyDeviceDefaults(IActiLumeSceneDeviceSpecificDefaults deviceDefaults)
        {
            // All five groups are written whatever FullFunctionality is. For example, scene 3 and
            // group 0 read GetEnableDaylight(3, 0), GetDimLevel(3, 0) and GetOverrideDaylight(3,
            // 0).
            for (int groupId = 0; groupId < NUMBER_OF_GROUPS; groupId++)
            {
                // Each Value assignment goes through the group's child parameter, so any change
                // event it raises is forwarded through that group.
                GroupData.Parameters[groupId].EnableDaylight.Value = deviceDefaults.GetEnableDaylight(_scene, groupId);
                GroupData.Parameters[groupId].DimLevel.Value = deviceDefaults.GetDimLevel(_scene, groupId);
                GroupData.Parameters[groupId].OverrideDaylight.Value = deviceDefaults.GetOverrideDaylight(_scene, groupId);
            }
        }
    }
}
