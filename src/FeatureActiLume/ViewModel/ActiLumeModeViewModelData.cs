/*
 * Holds one lighting mode's settings (timers, light status, background level, five light groups
 * and two sets of linking values) as typed parameters stored in the Parameters dictionary built by
 * InitializeParameterDictionary. The constructor builds that dictionary and then takes each
 * numeric range from the keys of the matching default-value table. ApplyModeDefaults fills values
 * for this object's Mode from a device-specific defaults source. Clone and Copy move state between
 * instances. EqualsViewModelFromDevice, CompareParameters and CompareGroupData compare with a
 * device-read model, and FullFunctionality decides which parameters and how many groups count.
 */
using FeatureGenerics.Validator;
using System;
using System.Collections.Generic;
using System.Linq;
using FeatureActiLume.ViewModelDefaults;
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults;
using FeatureGenerics.ViewModel;

namespace FeatureActiLume.ViewModel
{
    /// <summary>
    /// Every typed property below reads an entry of the Parameters dictionary, so none of them can
    /// be used before InitializeParameterDictionary has run.
    /// </summary>
    public class ActiLumeModeViewModelData : FeatureViewModelWithFullFunctionality
    {
        /// <summary>
        /// Number of built in modes.
        /// </summary>
        /// <remarks>
        /// Modes are numbered 0 to 15.
        /// </remarks>
        private const int NUMBER_OF_MODES = 16;
        /// <summary>
        /// Number of light groups per mode
        /// </summary>
        private const int NUMBER_OF_GROUPS = 5;

        /// <summary>
        /// Parameter ranges are set here, not in InitializeParameterDictionary, so a later call to
        /// that method yields parameters without these Min/Max bounds.
        /// </summary>
        public ActiLumeModeViewModelData(string featureId, string readableName, int mode, bool fullFunctionality, int featureVersion = 1,
            int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            HasEnabled = false;
            Mode = mode;
            FullFunctionality = fullFunctionality;
            // Both delegates are bound to ActiLumeModeRules methods before any values are set.
            ValidateModelDelegate = ActiLumeModeRules.ApplyModeRules;
            CorrectModelDelegate = ActiLumeModeRules.ValidateModeRules;
            // Must come before the range block below, because HoldTimer and the other getters look
            // up entries that exist only after the dictionary is built.
            InitializeParameterDictionary();
            var holdTimerValues = ActiLumeModeViewModelDefaults.HoldTimerValues;
            {
                // Each range spans the smallest to largest key of its default table; for keys {1,
                // 5, 10} the parameter gets Min 1 and Max 10. LINQ Min and Max throw on an empty
                // key set.
                HoldTimer.Min = holdTimerValues.Keys.Min();
                HoldTimer.Max = holdTimerValues.Keys.Max();

                var smartTimerValues = ActiLumeModeViewModelDefaults.SmartTimerValues;
                SmartTimer.Min = smartTimerValues.Keys.Min();
                SmartTimer.Max = smartTimerValues.Keys.Max();

                var prolongTimerValues = ActiLumeModeViewModelDefaults.ProlongTimerValues;
                ProlongTimer.Min = prolongTimerValues.Keys.Min();
                ProlongTimer.Max =prolongTimerValues.Keys.Max();

                var graceTimerValues = ActiLumeModeViewModelDefaults.GraceTimerValues;
                GraceTimer.Min = graceTimerValues.Keys.Min();
                GraceTimer.Max = graceTimerValues.Keys.Max();

                var backgroundLevels = ActiLumeModeViewModelDefaults.BackgroundLevels;
                ProlongTimeBackgroundLevel.Min = backgroundLevels.Keys.Min();
                ProlongTimeBackgroundLevel.Max = backgroundLevels.Keys.Max();

                var lightStatusValues = ActiLumeModeViewModelDefaults.LightStatusValues;
                LightStatus.Min = lightStatusValues.Keys.Min();
                LightStatus.Max = lightStatusValues.Keys.Max();

                var retentionTimes = ActiLumeModeViewModelDefaults.RetentionTimes;
                RetentionTime.Min = retentionTimes.Keys.Min();
                RetentionTime.Max = retentionTimes.Keys.Max();

                // Both linking containers share the single range taken from LinkingOptions.
                var minLinkingValue = ActiLumeModeViewModelDefaults.LinkingOptions.Keys.Min();
                var maxLinkingValue = ActiLumeModeViewModelDefaults.LinkingOptions.Keys.Max();
                
                // Applies the range to all 16 mode-based entries.
                for (int i = 0; i < ModeBasedLinkingValues.Parameters.Count; ++i)
                {
                    ModeBasedLinkingValues.Parameters[i].Min = minLinkingValue;
                    ModeBasedLinkingValues.Parameters[i].Max = maxLinkingValue;
                }

                // Applies the same range to both group-based entries.
                for (int i = 0; i < GroupBasedLinkingValues.Parameters.Count; ++i)
                {
                    GroupBasedLinkingValues.Parameters[i].Min = minLinkingValue;
                    GroupBasedLinkingValues.Parameters[i].Max = maxLinkingValue;
                }
            }
        }
        /// <summary>
        /// Copy Constructor for the model
        /// </summary>
        /// <param name="model">Model to be copied</param>
        private ActiLumeModeViewModelData(ActiLumeModeViewModelData model) : base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            Mode = model.Mode;
            FullFunctionality = model.FullFunctionality;
            ValidateModelDelegate = ActiLumeModeRules.ApplyModeRules;
            CorrectModelDelegate = ActiLumeModeRules.ValidateModeRules;
            // The dictionary has to exist before base.Copy so that the copied values have target
            // entries.
            InitializeParameterDictionary();
            base.Copy(model);
        }

        /// <summary>
        /// Gets an int value that is 0..15 for Mode1..Mode16.
        /// </summary>
        public int Mode { get; private set; }

        /// <summary>
        /// Gets the HoldTimer.
        /// </summary>
        public Parameter<int> HoldTimer
        {
            // The cast fails if the entry under this key is not a Parameter<int>; the same holds
            // for every getter below with its own type.
            get { return (Parameter<int>)this.Parameters[ActiLumeModeParameters.HoldTimer]; }
        }

        /// <summary>
        /// Gets the ProlongTimer.
        /// </summary>
        public Parameter<int> ProlongTimer
        {
            get { return (Parameter<int>) this.Parameters[ActiLumeModeParameters.ProlongTimer]; }
        }

        /// <summary>
        /// Gets the SmartTimeer.
        /// </summary>
        public Parameter<int> SmartTimer
        {
            get { return (Parameter<int>) this.Parameters[ActiLumeModeParameters.SmartTimer]; }
        }

        /// <summary>
        /// Gets the GraceTimeer.
        /// </summary>
        public Parameter<int> GraceTimer
        {
            get { return (Parameter<int>) this.Parameters[ActiLumeModeParameters.GraceTimer]; }
        }

        /// <summary>
        /// Gets the LightStatus.
        /// </summary>
        public Parameter<int> LightStatus
        {
            get { return (Parameter<int>) this.Parameters[ActiLumeModeParameters.LightStatus]; }
        }

        /// <summary>
        /// Gets the ProlongTimeBackgroundLevel.
        /// </summary>
        public Parameter<int> ProlongTimeBackgroundLevel
        {
            get { return (Parameter<int>) this.Parameters[ActiLumeModeParameters.ProlongTimeBackgroundLevel]; }
        }

        /// <summary>
        /// Gets the GraceFading.
        /// </summary>
        public Parameter<bool> GraceFading
        {
            get { return (Parameter<bool>)this.Parameters[ActiLumeModeParameters.GraceFading]; }
        }

        /// <summary>
        /// Gets the RetentionTime.
        /// </summary>
        public Parameter<int> RetentionTime
        {
            get { return (Parameter<int>)this.Parameters[ActiLumeModeParameters.RetentionTime]; }
        }

        /// <summary>
        /// Gets the GroupData
        /// </summary>
        public ContainerParameter<ActiLumeModeGroupData> GroupData
        {
            // Holds NUMBER_OF_GROUPS ActiLumeModeGroupData entries, one per light group.
            get { return (ContainerParameter<ActiLumeModeGroupData>) this.Parameters[ActiLumeModeParameters.GroupData]; }
        }

        /// <summary>
        /// Gets the ModeBasedLinking
        /// </summary>
        public ContainerParameter<Parameter<int>> ModeBasedLinkingValues
        {
            // Holds one int entry per mode, NUMBER_OF_MODES in total.
            get { return (ContainerParameter<Parameter<int>>)this.Parameters[ActiLumeModeParameters.ModeBasedLinking]; }
        }

        /// <summary>
        /// Gets the GroupBasedLinking
        /// </summary>
        public ContainerParameter<Parameter<int>> GroupBasedLinkingValues
        {
            // Holds exactly two int entries, created in InitializeParameterDictionary.
            get { return (ContainerParameter<Parameter<int>>)this.Parameters[ActiLumeModeParameters.GroupBasedLinking]; }
        }

        /// <summary>
        /// Deep copy of this view model
        /// </summary>
        /// <returns>The cloned view model</returns>
        public override object Clone()
        {
            // Goes through the private copy constructor, so the result has its own freshly built
            // parameters carrying this model's values.
            return new ActiLumeModeViewModelData(this);
        }
        
        /// <summary>
        /// Checks if the view model in ACTip and the view model loaded from device are equal
        /// </summary>
        /// <param name="other">The other view model to be compared to this</param>
        /// <param name="compareEnable">Flag to determine if the enable state should be compared</param>
        /// <param name="compareConfiguration">Flag to determine if the configuration state should be compared</param>
        /// <returns>True if the view models are equal, false otherwise</returns>
        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            // A null argument or one of another type gives false.
            var otherModel = other as ActiLumeModeViewModelData;
            if (otherModel != null)
            {
                // Uses non-short-circuit &=, so every selected comparison runs even after a
                // mismatch, and the result is true only if all of them match.
                var equal = HasEnabled == otherModel.HasEnabled;
                equal &= Mode == otherModel.Mode;
                equal &= FeatureVersion == otherModel.FeatureVersion;
                equal &= FullFunctionality == otherModel.FullFunctionality;
                // The enabled state counts only when the caller asks for it.
                if (compareEnable)
                {
                    equal &= FeatureEnabled == otherModel.FeatureEnabled;
                }
                if (compareConfiguration)
                {
                    // FullFunctionality has already been compared above, so CompareParameters can
                    // use this model's flag to choose the fields for both models.
                    equal &= CompareParameters(otherModel);
                }
                return equal;
            }
            return false;
        }

        /// <summary>
        /// Copy the view model in ACTip to the view model loaded from device
        /// </summary>
        /// <param name="model">The other view model to be copied</param>
        public override void Copy(FeatureViewModel model)
        {
            // Throws ArgumentException for null as well as for any other view model type.
            var actiLumeMode = model as ActiLumeModeViewModelData;
            if (actiLumeMode != null)
            {
                // Mode and FullFunctionality are set before base.Copy, so they are in place before
                // InvokeViewModelChanged runs.
                Mode = actiLumeMode.Mode;
                FullFunctionality = actiLumeMode.FullFunctionality;
                base.Copy(model);
                // Raises the change notification only after all values have been copied.
                InvokeViewModelChanged(false);
                return;
            }
            throw new ArgumentException("Given type to be copied is not ActiLumeMode");
        }

        /// <summary>
        /// Checks if the model for the duplicate device is equal to model for the reference device
        /// </summary>
        /// <param name="other">The other view model to be checked</param>
        /// <returns>True if models are equal, false otherwise</returns>
        public override bool ExtendedEquals(FeatureViewModel other)
        {
            var otherModel = other as ActiLumeModeViewModelData;
            // Looks only at FullFunctionality and Mode; parameter values are ignored, so two
            // instances of the same mode match even with different settings.
            return otherModel != null && (FullFunctionality == otherModel.FullFunctionality && Mode == otherModel.Mode);
        }

        /// <summary>
        /// Initializes all Parameters for the Model
        /// </summary>
        public sealed override void InitializeParameterDictionary()
        {
            // Light groups
            var groupParameter = new ContainerParameter<ActiLumeModeGroupData>(ActiLumeModeParameters.GroupData, Strings.ResourceText21);
            // Groups are labelled from 1, so index 0 gets label number 1 and index 4 gets 5. All
            // of them share the id GroupModeValue and differ only in their labels.
            for (int i = 0; i < NUMBER_OF_GROUPS; i++)
            {
                groupParameter.Parameters.Add(new ActiLumeModeGroupData(ActiLumeModeParameters.GroupModeValue, string.Format(Strings.ResourceText22, i + 1)));
            }
            
            // ModeBasedLinking
            var modeBasedLinking =
                new ContainerParameter<Parameter<int>>(ActiLumeModeParameters.ModeBasedLinking, Strings.ResourceText27);
            // Mode labels run 1 to 16 for indices 0 to 15; every entry shares the id
            // ModeBasedLinkingValue.
            for (int i = 0; i < NUMBER_OF_MODES; ++i)
            {
                modeBasedLinking.Parameters.Add(new Parameter<int>(ActiLumeModeParameters.ModeBasedLinkingValue, string.Format(Strings.ResourceText28, i + 1)));
            }
            
            // GroupBasedLinking
            var groupBasedLinking =
                new ContainerParameter<Parameter<int>>(ActiLumeModeParameters.GroupBasedLinking, Strings.ResourceText20);
            // The two group-based entries share one id and differ only by label; their order
            // decides which default value each one receives.
            groupBasedLinking.Parameters.Add(new Parameter<int>(ActiLumeModeParameters.GroupBasedLinkingValue, Strings.ResourceText12));
            groupBasedLinking.Parameters.Add(new Parameter<int>(ActiLumeModeParameters.GroupBasedLinkingValue, Strings.ResourceText33));


            // Dictionary of all parameters
            Parameters = new Dictionary<string, Parameter>
            {
                {ActiLumeModeParameters.HoldTimer, new Parameter<int>(ActiLumeModeParameters.HoldTimer, string.Empty) {Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Minutes}},
                {ActiLumeModeParameters.ProlongTimer, new Parameter<int>(ActiLumeModeParameters.ProlongTimer, string.Empty) {Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Minutes}},
                {ActiLumeModeParameters.SmartTimer, new Parameter<int>(ActiLumeModeParameters.SmartTimer, string.Empty) {Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Minutes}},
                {ActiLumeModeParameters.GraceTimer, new Parameter<int>(ActiLumeModeParameters.GraceTimer, string.Empty) {Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Seconds}},
                {ActiLumeModeParameters.LightStatus, new Parameter<int>(ActiLumeModeParameters.LightStatus, string.Empty)},
                {ActiLumeModeParameters.ProlongTimeBackgroundLevel, new Parameter<int>(ActiLumeModeParameters.ProlongTimeBackgroundLevel, string.Empty) {Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Percentage}},
                {ActiLumeModeParameters.RetentionTime, new Parameter<int>(ActiLumeModeParameters.RetentionTime, string.Empty) {Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Minutes}},
                {ActiLumeModeParameters.GraceFading, new Parameter<bool>(ActiLumeModeParameters.GraceFading, string.Empty)},
                {ActiLumeModeParameters.GroupData, groupParameter},
                {ActiLumeModeParameters.ModeBasedLinking, modeBasedLinking },
                {ActiLumeModeParameters.GroupBasedLinking, groupBasedLinking },
            };
        }

        /// <summary>
        /// Initializes all Parameters for the model with values for a specific mode
        /// </summary>
        /// <param name="modeDefaults">Defaults to use for initialization</param>
        internal void ApplyModeDefaults(IActiLumeModeDeviceSpecificDefaults modeDefaults)
        {
            // Every lookup is keyed by this model's Mode, so the same defaults source gives
            // different values for each of the 16 modes.
            HoldTimer.Value = modeDefaults.GetHoldTimer(Mode);
            ProlongTimer.Value = modeDefaults.GetProlongTimer(Mode);
            SmartTimer.Value = modeDefaults.GetSmartTimer(Mode);
            GraceTimer.Value = modeDefaults.GetGraceTimer(Mode);
            LightStatus.Value = modeDefaults.GetLightStatus(Mode);
            ProlongTimeBackgroundLevel.Value = modeDefaults.GetBackgroundLevel(Mode);
            RetentionTime.Value = modeDefaults.GetRetentionTime(Mode);
            GraceFading.Value = modeDefaults.GetGraceFading(Mode);

            // Arrays longer than their containers (2 group-based, 16 mode-based entries) would
            // index past the end; shorter arrays leave the remaining entries unchanged.
            var groupBasedLinking = modeDefaults.GetGroupBasedLinkingValues(Mode);
            {
                for (int i = 0; i < groupBasedLinking.Length; ++i)
                {
                    GroupBasedLinkingValues.Parameters[i].Value = groupBasedLinking[i];
                }
                var values = modeDefaults.GetModeBasedLinkingValues(Mode);
                // Fills mode-based linking entries by position, so value i goes to the entry
                // labelled i + 1.
                for (int i = 0; i < values.Length; ++i)
                {
                    ModeBasedLinkingValues.Parameters[i].Value = values[i];
                }
            }

            // Light groups
            for (int i = 0; i < NUMBER_OF_GROUPS; i += 1)
            {
                // All five groups are filled whatever FullFunctionality is, even though only the
                // first group is compared when it is off.
                GroupData.Parameters[i].OccupancyMode.Value = modeDefaults.GetOccupancyMode(Mode, i);
                GroupData.Parameters[i].ActivateDaylightRegulation.Value = modeDefaults.GetActivateDaylightRegulation(Mode, i);
                GroupData.Parameters[i].DaylightRegulation.Value = modeDefaults.GetDaylightRegulation(Mode, i);
                GroupData.Parameters[i].DaylightOffset.Value = modeDefaults.GetDaylightRegulationOffset(Mode, i);
                GroupData.Parameters[i].DaylightSwitching.Value = modeDefaults.GetDaylightSwitching(Mode, i);
                GroupData.Parameters[i].DaylightOverride.Value = modeDefaults.GetDaylightOverride(Mode, i);
            }

        }
        
        /// <summary>
        /// Checks if the parameters in ACTip and those read from device are equal
        /// </summary>
        /// <param name="otherViewModel">The view model that contain the other parameters to be compared to this</param>
        /// <returns>True if the parameters are equal, false otherwise</returns>
        private bool CompareParameters(ActiLumeModeViewModelData otherViewModel)
        {
            // Each comparison calls Equals through the base Parameter type. The first five fields
            // are always compared.
            bool equal = ((Parameter)LightStatus).Equals(otherViewModel.LightStatus);
            equal &= ((Parameter)ProlongTimer).Equals(otherViewModel.ProlongTimer);
            equal &= ((Parameter)HoldTimer).Equals(otherViewModel.HoldTimer);
            equal &= ((Parameter) ProlongTimeBackgroundLevel).Equals(otherViewModel.ProlongTimeBackgroundLevel);
            equal &= ((Parameter)SmartTimer).Equals(otherViewModel.SmartTimer);
            // The grace timer, retention time, grace fading and mode-based linking are compared
            // only under full functionality; when it is off, differences there do not affect the
            // result.
            if (FullFunctionality)
            {
                equal &= ((Parameter) GraceTimer).Equals(otherViewModel.GraceTimer);
                equal &= ((Parameter)RetentionTime).Equals(otherViewModel.RetentionTime);
                equal &= ((Parameter)GraceFading).Equals(otherViewModel.GraceFading);

                // Indexes the other model by this model's count; both containers come from
                // InitializeParameterDictionary, so both have 16 entries.
                for (int i = 0; i < ModeBasedLinkingValues.Parameters.Count; ++i)
                {
                    equal &= ((Parameter)ModeBasedLinkingValues.Parameters[i]).Equals(otherViewModel.ModeBasedLinkingValues.Parameters[i]);
                }
            }
            // Group data and group-based linking are compared whatever FullFunctionality is.
            equal &= CompareGroupData(otherViewModel);
            for (int i = 0; i < GroupBasedLinkingValues.Parameters.Count; ++i)
            {
                equal &= ((Parameter)GroupBasedLinkingValues.Parameters[i]).Equals(otherViewModel.GroupBasedLinkingValues.Parameters[i]);
            }
            return equal;

        }

        /// <summary>
        /// Check if the groups in ACTip and the groups read from device are equal
        /// </summary>
        /// <param name="viewModel">The other view model the contains the group parameters to be compared to this</param>
        /// <returns>True if the group parameters are equal, false otherwise</returns>
        private bool CompareGroupData(ActiLumeModeViewModelData viewModel)
        {
            var actipCount = GroupData.Parameters.Count;
            var deviceCount = viewModel.GroupData.Parameters.Count;
            // Different group counts end the check right away, before any group is read.
            if (actipCount != deviceCount)
            {
                return false;
            }

            bool equal = true;
            // With full functionality all five groups are compared, otherwise only the first. For
            // example, with FullFunctionality false only group 0's occupancy mode, regulation,
            // offset, switching and override are checked.
            int outerCount = (FullFunctionality) ? NUMBER_OF_GROUPS : 1;
            // Guards against a container that has fewer groups than the loop would read.
            if (GroupData.Parameters.Count < outerCount)
            {
                return false;
            }
            for (int i = 0; i < outerCount; i++)
            {
                var actip = GroupData.Parameters[i];
                var device = viewModel.GroupData.Parameters[i];
                {
                    equal &= ((Parameter)actip.OccupancyMode).Equals(device.OccupancyMode);
                    // ActivateDaylightRegulation counts only under full functionality; in the
                    // reduced case it is skipped along with groups 1 to 4.
                    if (FullFunctionality)
                    {
                        equal &= ((Parameter)actip.ActivateDaylightRegulation).Equals(device.ActivateDaylightRegulation);
                    }
                    equal &= ((Parameter)actip.DaylightRegulation).Equals(device.DaylightRegulation);
                    equal &= ((Parameter) actip.DaylightOffset).Equals(device.DaylightOffset);
                    equal &= ((Parameter)actip.DaylightSwitching).Equals(device.DaylightSwitching);
                    equal &= ((Parameter)actip.DaylightOverride).Equals(device.DaylightOverride);
                }
            }
            return equal;
        }
    }
}
