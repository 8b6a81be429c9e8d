/*
 * Holds the editable settings of one wireless lighting mode as a dictionary of typed parameters
 * keyed by configuration name, and every typed property reads its entry straight from that
 * dictionary. The public constructor builds the dictionary, then seeds start values and Min/Max
 * bounds from the generic defaults. ApplyDeviceDefaults later overwrites the values with
 * device-specific ones looked up by the stored mode. Clone and Copy carry the mode and the
 * retention flag themselves and leave parameter state to the base class. EqualsViewModelFromDevice
 * compares two instances and leaves the prolong timer out when it is marked infinite.
 */
using FeatureGenerics;
using FeatureGenerics.ViewModel;
using System.Collections.Generic;
using System.Linq;
using FeatureActiLume.ViewModelDefaults;
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults;
using System;

namespace FeatureActiLume.ViewModel
{
    public class ActiLumeWirelessModeViewModelData : FeatureViewModel
    {
        /// <summary>
        /// Group count shared by InitializeParameterDictionary, which creates the group entries,
        /// and ApplyDeviceDefaults, which fills them by index; both loops read this constant, so
        /// changing it keeps them in step.
        /// </summary>
        private const int NUMBER_OF_GROUPS = 1;

        /// <summary>
        /// Lighting mode that keys every device-default lookup; it has no setter and changes only
        /// through the constructors and Copy.
        /// </summary>
        private int _mode;
        /// <param name="featureId">The featureId.</param>
        /// <param name="readableName">The human readable name.</param>
        /// <param name="mode">The lighting mode.</param>
        public ActiLumeWirelessModeViewModelData(string featureId, string readableName, int mode, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            _mode = mode;
            // Only feature version 1 or lower lacks retention time: version 1 gives false, version
            // 2 gives true. The flag must be set before the retention block at the end of this
            // constructor reads it.
            HasRetentionTime = featureVersion > 1;
            HasEnabled = false;
            // The dictionary has to exist before the lines below index it by key, and each cast
            // must match the generic type used there: Parameter<bool> for the infinite flag,
            // Parameter<int> for the others.
            InitializeParameterDictionary();
            ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.HOLD_TIMER]).Value = ActiLumeWirelessModeViewModelDefaults.MinHoldTimer;
            ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.HOLD_TIMER]).Min = ActiLumeWirelessModeViewModelDefaults.MinHoldTimer;
            ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.HOLD_TIMER]).Max = ActiLumeWirelessModeViewModelDefaults.MaxHoldTimer;
            ((Parameter<bool>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIMER_INFINITE]).Value = false;
            ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIMER]).Value = 0;
            ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIMER]).Min = ActiLumeWirelessModeViewModelDefaults.MinProlongTimer;
            ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIMER]).Max = ActiLumeWirelessModeViewModelDefaults.MaxProlongTimer;
            // The light status range comes from the keys of this mapping, and the smallest key is
            // both the start value and Min. For example, keys 0, 1 and 2 give Value 0, Min 0 and
            // Max 2.
            var lightStatusValues = ActiLumeWirelessModeViewModelDefaults.LightStatusValues;
            ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.LIGHT_STATUS]).Value = lightStatusValues.Keys.Min();
            ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.LIGHT_STATUS]).Min = lightStatusValues.Keys.Min();
            ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.LIGHT_STATUS]).Max = lightStatusValues.Keys.Max();
            ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIME_BACKGROUND_LEVEL]).Value = ActiLumeWirelessModeViewModelDefaults.MinBackgroundLevel;
            ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIME_BACKGROUND_LEVEL]).Min = ActiLumeWirelessModeViewModelDefaults.MinBackgroundLevel;
            ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIME_BACKGROUND_LEVEL]).Max = ActiLumeWirelessModeViewModelDefaults.MaxBackgroundLevel;
            ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.CALIBRATED_SETPOINT]).Value = ActiLumeWirelessModeViewModelDefaults.MinCalibratedSetpoint;
            ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.CALIBRATED_SETPOINT]).Min = ActiLumeWirelessModeViewModelDefaults.MinCalibratedSetpoint;
            ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.CALIBRATED_SETPOINT]).Max = ActiLumeWirelessModeViewModelDefaults.MaxCalibratedSetpoint;
            // Only the retention bounds depend on support; the retention entry stays in the
            // dictionary either way, and its value is not seeded here.
            if (HasRetentionTime)
            {
                ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.RETENTION_TIME]).Min = ActiLumeWirelessModeViewModelDefaults.RetentionTime.Keys.Min();
                ((Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.RETENTION_TIME]).Max = ActiLumeWirelessModeViewModelDefaults.RetentionTime.Keys.Max();
            }
        }

        /// <summary>
        /// Used only by Clone: it copies the two fields kept outside the dictionary, builds a fresh
        /// dictionary and then copies parameter state into it.
        /// </summary>
        private ActiLumeWirelessModeViewModelData(ActiLumeWirelessModeViewModelData model)
            : base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            _mode = model.Mode;
            HasRetentionTime = model.HasRetentionTime;
            InitializeParameterDictionary();
            // Calls the base Copy directly rather than this class's override, which skips the type
            // check and the change notification while the object is still being built.
            base.Copy(model);
        }

        /// <summary>
        /// Gets the lightning mode
        /// </summary>
        public int Mode
        {
            get { return _mode; }
        }

        /// <summary>
        /// Gets if this device support Retention Time
        /// </summary>
        public bool HasRetentionTime { get; set; }

        /// <summary>
        /// Gets the Hold Time
        /// </summary>
        public Parameter<int> HoldTimer
        {
            // No accessor caches its parameter, so each returns whatever object the current
            // dictionary holds, including the new ones after InitializeParameterDictionary
            // replaces the dictionary.
            get { return (Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.HOLD_TIMER]; }
        }

        /// <summary>
        /// Gets the ProlongTimer
        /// </summary>
        public Parameter<int> ProlongTimer
        {
            get { return (Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIMER]; }
        }

        /// <summary>
        /// Gets Auto on light status
        /// </summary>
        public Parameter<int> LightStatus
        {
            get { return (Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.LIGHT_STATUS]; }
        }

        /// <summary>
        /// Gets the Prolog Time Backgound Level
        /// </summary>
        public Parameter<int> ProlongTimeBackgroundLevel
        {
            get { return (Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIME_BACKGROUND_LEVEL]; }
        }

        /// <summary>
        /// Gets it is Prolong time infinite
        /// </summary>
        public Parameter<bool> ProlongTimeInfinite
        {
            get { return (Parameter<bool>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIMER_INFINITE]; }
        }

        /// <summary>
        /// Gets the Calibrated Setpoint
        /// </summary>
        public Parameter<int> CalibratedSetpoint
        {
            get { return (Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.CALIBRATED_SETPOINT]; }
        }

        /// <summary>
        /// Gets the Retention Time
        /// </summary>
        public Parameter<int> RetentionTime
        {
            get { return (Parameter<int>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.RETENTION_TIME]; }
        }

        /// <summary>
        /// Gets the group data
        /// </summary>
        public ContainerParameter<ActiLumeWirelessModeGroupData> GroupData
        {
            // The container holds NUMBER_OF_GROUPS group entries that ApplyDeviceDefaults
            // addresses by index.
            get { return (ContainerParameter<ActiLumeWirelessModeGroupData>)Parameters[ActiLumeWirelessModeStringConstants.Configuration.GROUP_CONTAINER_NAME]; }
        }

        public override object Clone()
        {
            return new ActiLumeWirelessModeViewModelData(this);
        }

        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            ActiLumeWirelessModeViewModelData otherViewModel = other as ActiLumeWirelessModeViewModelData;
            // A null argument or another view model type counts as unequal instead of throwing.
            if (otherViewModel == null)
            {
                return false;
            }
            // The results are combined with &= and no early exit, so every comparison runs even
            // after one has failed.
            var equals = HasEnabled == otherViewModel.HasEnabled;
            equals &= FeatureVersion == otherViewModel.FeatureVersion;
            equals &= Mode == otherViewModel.Mode;
            equals &= HasRetentionTime.Equals(otherViewModel.HasRetentionTime);
            if (compareEnable)
            {
                equals &= FeatureEnabled == otherViewModel.FeatureEnabled;
            }

            if (compareConfiguration)
            {
                // The base class compares every parameter except the prolong timer, and that
                // includes the infinite flag, so the two flags must still match.
                equals &= base.ParametersAreEqualExcept(new List<string>() {ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIMER}, otherViewModel);
                // Only this instance's infinite flag decides whether the timer is compared: when
                // it is true, timers of 0 and 30 still count as equal.
                if (!ProlongTimeInfinite.Value)
                {
                    equals &= ProlongTimer.Equals(otherViewModel.ProlongTimer);
                }
            }
            return equals;
        }

        public override void Copy(FeatureViewModel model)
        {
            ActiLumeWirelessModeViewModelData otherViewModel = model as ActiLumeWirelessModeViewModelData;
            // Unlike the equality methods, a null or wrong type here throws an ArgumentException
            // instead of returning false.
            if (otherViewModel == null)
            {
                throw new ArgumentException(string.Format(FeatureGenerics.FeatureGenericStrings.Validator_ViewModelTypeIncorrect,
                    nameof(ActiLumeWirelessModeViewModelData)));
            }
            // Both fields are copied before the base copy, so handlers of the change notification
            // raised afterwards see a consistent state.
            _mode = otherViewModel.Mode;
            HasRetentionTime = otherViewModel.HasRetentionTime;
            base.Copy(otherViewModel);
            InvokeViewModelChanged(false);
        }

        public override bool ExtendedEquals(FeatureViewModel other)
        {
            ActiLumeWirelessModeViewModelData data = other as ActiLumeWirelessModeViewModelData;
            if (data == null)
            {
                return false;
            }
            // Compares only the two values this class keeps outside the parameter dictionary.
            return Mode == data.Mode && HasRetentionTime == data.HasRetentionTime;
        }

        /// <summary>
        /// Sets up the viewFeature dictionary
        /// </summary>
        public sealed override void InitializeParameterDictionary()
        {
            // The container is filled with fresh group entries before it goes into the dictionary,
            // so GroupData.Parameters[i] is valid for every i below NUMBER_OF_GROUPS.
            ContainerParameter<ActiLumeWirelessModeGroupData> groupData = new ContainerParameter<ActiLumeWirelessModeGroupData>(ActiLumeWirelessModeStringConstants.Configuration.GROUP_CONTAINER_NAME, "");
            for (int i = 0; i < NUMBER_OF_GROUPS; i++)
            {
                groupData.Parameters.Add(new ActiLumeWirelessModeGroupData());
            }

            // Replaces the whole dictionary, so any earlier values and bounds are lost, and both
            // constructors call this before setting values. Because the method is sealed, the
            // virtual call from the constructors always runs this body. The hold and prolong
            // timers are in minutes and the background level is a percentage. The retention entry
            // is always added.
            Parameters = new Dictionary<string, Parameter>
            {
                {ActiLumeWirelessModeStringConstants.Configuration.HOLD_TIMER, new Parameter<int>(ActiLumeWirelessModeStringConstants.Configuration.HOLD_TIMER, Strings.ResourceText89){Unit = FeatureGenericStrings.ViewModel_Minutes}},
                {ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIMER, new Parameter<int>(ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIMER, Strings.ResourceText94){Unit = FeatureGenericStrings.ViewModel_Minutes}},
                {ActiLumeWirelessModeStringConstants.Configuration.LIGHT_STATUS, new Parameter<int>(ActiLumeWirelessModeStringConstants.Configuration.LIGHT_STATUS, Strings.ResourceText90)},
                {ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIME_BACKGROUND_LEVEL, new Parameter<int>(ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIME_BACKGROUND_LEVEL, Strings.ResourceText92){Unit = FeatureGenericStrings.ViewModel_Percentage}},
                {ActiLumeWirelessModeStringConstants.Configuration.GROUP_CONTAINER_NAME, groupData},
                {ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIMER_INFINITE, new Parameter<bool>(ActiLumeWirelessModeStringConstants.Configuration.PROLONG_TIMER_INFINITE, Strings.ResourceText93)},
                {ActiLumeWirelessModeStringConstants.Configuration.CALIBRATED_SETPOINT, new Parameter<int>(ActiLumeWirelessModeStringConstants.Configuration.CALIBRATED_SETPOINT, Strings.ResourceText87)},
                {ActiLumeWirelessModeStringConstants.Configuration.RETENTION_TIME, new Parameter<int>(ActiLumeWirelessModeStringConstants.Configuration.RETENTION_TIME, Strings.ResourceText32)},
            };
        }

        /// <summary>
        /// Overwrites only values, never the Min/Max bounds set by the constructor, and it reads
        /// every value for the stored mode.
        /// </summary>
        internal void ApplyDeviceDefaults(IActiLumeWirelessModeDeviceSpecificDefaults deviceDefaults)
        {
            HoldTimer.Value = deviceDefaults.GetHoldTimer(_mode);
            var prolongTimer = deviceDefaults.GetProlongTimer(_mode);
            // The device reports an infinite prolong time as a sentinel value, which becomes the
            // infinite flag plus a timer of 0. Any other value clears the flag and is stored
            // unchanged.
            if (prolongTimer == ActiLumeWirelessModeStringConstants.Defaults.ProlongTimerInfinite)
            {
                ProlongTimer.Value = 0;
                ProlongTimeInfinite.Value = true;
            }
            else
            {
                ProlongTimeInfinite.Value = false;
                ProlongTimer.Value = prolongTimer;
            }
            LightStatus.Value = deviceDefaults.GetLightStatus(_mode);
            ProlongTimeBackgroundLevel.Value = deviceDefaults.GetBackgroundLevel(_mode);
            CalibratedSetpoint.Value = deviceDefaults.GetCalibratedSetpoint(_mode);
            // Retention is looked up only when supported, so an unsupported device keeps the value
            // left by construction or by the last copy.
            if (HasRetentionTime)
            {
                RetentionTime.Value = deviceDefaults.GetRetentionTime(_mode);
            }
            for (int i = 0; i < NUMBER_OF_GROUPS; i++)
            {
                // The occupancy mode is looked up by both mode and group index, so each group can
                // get its own default.
                GroupData.Parameters[i].OccupancyMode.Value = deviceDefaults.GetOccupancyMode(_mode, i);
            }
        }
    }
}
