/*
 * Holds the general settings of a wired ActiLume feature as fourteen named parameters in the base
 * class's Parameters dictionary, each exposed through a typed property. The public constructor
 * builds the dictionary and sets each numeric parameter's range from the default tables and the
 * supplied mode list. The copy constructor, Clone and Copy duplicate a model including its
 * AvailableModes. Two equality checks compare models: one against a model read from a device, one
 * only on the mode lists. InitializeParameterDictionary must run before any property or range is
 * touched, because every property looks its parameter up by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FeatureActiLume.ViewModelDefaults;
using FeatureGenerics.ViewModel;
using FeatureGenerics.Validator.ViewModelValidator;

namespace FeatureActiLume.ViewModel
{
    public class ActiLumeWiredGeneralViewModelData : FeatureViewModel

    {

        #region Constructors

        /// <summary>
        /// Mode's Min and Max span the smallest to largest entry of availableModes, not its
        /// members: modes [2, 5, 3] give Min 2 and Max 5, and 4 lies inside that span though not in
        /// the list. A null or empty list throws ArgumentNullException before any Min or Max is
        /// taken, since Min on an empty sequence would throw InvalidOperationException.
        /// </summary>
        public ActiLumeWiredGeneralViewModelData(string featureId, string readableName, List<int> availableModes, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            HasEnabled = false;

            // Dictionaries for partial models configurations
            var configurationDictionary = ActiLumeWiredGeneralViewModelDefaults.Configurations;
            // Only the keys of these tables are used here, as the lower and upper bounds of the
            // matching parameter; an empty table would make Keys.Min() throw.
            var irChannelDictionary = ActiLumeWiredGeneralViewModelDefaults.IrChannels;
            var regionDictionary = ActiLumeWiredGeneralViewModelDefaults.Regions;
            var occupancyModeDictionary = ActiLumeWiredGeneralViewModelDefaults.OccupancyModes;
            var presenceSensorSensitivityDictionary = ActiLumeWiredGeneralViewModelDefaults.PresenceSensorSensitivityValues;
            var nightModeHoldTimeDictionary = ActiLumeWiredGeneralViewModelDefaults.NightModeHoldTimes;
            var nightModeBackgroundLevelsDictionary = ActiLumeWiredGeneralViewModelDefaults.NightModeBackgroundLevels;
            var nightModeProlongTimeDictionary = ActiLumeWiredGeneralViewModelDefaults.NightModeProlongTimes;

            // Initialize settings
            AvailableModes = availableModes;

            // Validate modes
            if (AvailableModes == null || !AvailableModes.Any())
            {
                throw new ArgumentNullException("Wrong parameter AvailableModes. Can't be null or empty");
            }

            // Delegates
            ValidateModelDelegate = ActiLumeWiredGeneralRules.ApplyWiredGeneralRules;
            CorrectModelDelegate = ActiLumeWiredGeneralRules.ValidateWiredGeneralRules;

            // Must come before the range assignments below, because they index Parameters by key
            // and this call creates the dictionary holding those keys.
            InitializeParameterDictionary();

            // Parameters
            Parameters[ParameterNames.ConfigurationName].Min = configurationDictionary.Keys.Min();

            // Mode's bounds come from the caller's list rather than a default table, so two
            // instances can allow different ranges.
            Parameters[ParameterNames.Mode].Min = AvailableModes.Min();
            Parameters[ParameterNames.Mode].Max = AvailableModes.Max();
            Parameters[ParameterNames.IrChannelName].Min = irChannelDictionary.Keys.Min();
            Parameters[ParameterNames.IrChannelName].Max = irChannelDictionary.Keys.Max();
            Parameters[ParameterNames.ConfigurationName].Max = configurationDictionary.Keys.Max();
            Parameters[ParameterNames.RegionName].Max = regionDictionary.Keys.Max();
            Parameters[ParameterNames.RegionName].Min = regionDictionary.Keys.Min();
            Parameters[ParameterNames.OccupancySharingName].Max = occupancyModeDictionary.Keys.Max();
            Parameters[ParameterNames.OccupancySharingName].Min = occupancyModeDictionary.Keys.Min();
            Parameters[ParameterNames.PresenceSensorSensitivityName].Max = presenceSensorSensitivityDictionary.Keys.Max();
            Parameters[ParameterNames.PresenceSensorSensitivityName].Min = presenceSensorSensitivityDictionary.Keys.Min();
            // Unlike the other numeric parameters, CalibratedSetpoint takes its bounds from two
            // fixed values rather than from a table's keys.
            Parameters[ParameterNames.CalibratedSetpointName].Max = ActiLumeWiredGeneralViewModelDefaults.MaxCalibratedSetpoint;
            Parameters[ParameterNames.CalibratedSetpointName].Min = ActiLumeWiredGeneralViewModelDefaults.MinCalibratedSetpoint;
            Parameters[ParameterNames.NightModeHoldTimeName].Max = nightModeHoldTimeDictionary.Keys.Max();
            Parameters[ParameterNames.NightModeHoldTimeName].Min = nightModeHoldTimeDictionary.Keys.Min();
            Parameters[ParameterNames.NightModeBackgroundLevelName].Max = nightModeBackgroundLevelsDictionary.Keys.Max();
            Parameters[ParameterNames.NightModeBackgroundLevelName].Min = nightModeBackgroundLevelsDictionary.Keys.Min();
            Parameters[ParameterNames.NightModeProlongTimeName].Max = nightModeProlongTimeDictionary.Keys.Max();
            Parameters[ParameterNames.NightModeProlongTimeName].Min = nightModeProlongTimeDictionary.Keys.Min();
        }

        #endregion

        #region Protected Constructor

        /// <summary>
        /// Copy Contructor
        /// </summary>
        protected ActiLumeWiredGeneralViewModelData(ActiLumeWiredGeneralViewModelData model)
            : base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            // Copies the list so that the new model and the source do not share one AvailableModes
            // instance.
            AvailableModes = new List<int>(model.AvailableModes);

            // Delegates
            ValidateModelDelegate = ActiLumeWiredGeneralRules.ApplyWiredGeneralRules;
            CorrectModelDelegate = ActiLumeWiredGeneralRules.ValidateWiredGeneralRules;

            // The fresh dictionary is built before base.Copy so the copy has parameters to fill.
            // The base Copy is called directly, so the override's InvokeViewModelChanged call does
            // not run during construction.
            InitializeParameterDictionary();
            base.Copy(model);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Set only by the constructors and by Copy; the Mode range is derived from it in the
        /// public constructor.
        /// </summary>
        public List<int> AvailableModes { get; private set; }

        /// <summary>
        /// Each property below looks its parameter up by key and casts with as, so it yields null
        /// if the stored entry is not of the stated parameter type.
        /// </summary>
        public Parameter<int> Configuration
        {
            get
            {
                return Parameters[ParameterNames.ConfigurationName] as Parameter<int>;
            }
        }

        public Parameter<int> Mode
        {
            get
            {
                return Parameters[ParameterNames.Mode] as Parameter<int>;
            }
        }

        public Parameter<int> IrChannel
        {
            get
            {
                return Parameters[ParameterNames.IrChannelName] as Parameter<int>;
            }
        }

        public Parameter<int> Region
        {
            get
            {
                return Parameters[ParameterNames.RegionName] as Parameter<int>;
            }
        }

        public Parameter<int> OccupancySharing
        {
            get
            {
                return Parameters[ParameterNames.OccupancySharingName] as Parameter<int>;
            }
        }

        public Parameter<bool> LocalDaylightSensing
        {
            get
            {
                return Parameters[ParameterNames.LocalDaylightSensingName] as Parameter<bool>;
            }
        }

        public Parameter<bool> LocalPresenceSensing
        {
            get
            {
                return Parameters[ParameterNames.LocalPresenceSensingName] as Parameter<bool>;
            }
        }

        public Parameter<int> PresenceSensorSensitivity
        {
            get
            {
                return Parameters[ParameterNames.PresenceSensorSensitivityName] as Parameter<int>;
            }
        }

        public Parameter<int> CalibratedSetpoint
        {
            get
            {
                return Parameters[ParameterNames.CalibratedSetpointName] as Parameter<int>;
            }
        }

        public Parameter<int> NightModeHoldTime
        {
            get
            {
                return Parameters[ParameterNames.NightModeHoldTimeName] as Parameter<int>;
            }
        }

        public Parameter<int> NightModeBackgroundLevel
        {
            get
            {
                return Parameters[ParameterNames.NightModeBackgroundLevelName] as Parameter<int>;
            }
        }

        public Parameter<int> NightModeProlongTime
        {
            get
            {
                return Parameters[ParameterNames.NightModeProlongTimeName] as Parameter<int>;
            }
        }

        public Parameter<bool> SendHvacMessages
        {
            get
            {
                return Parameters[ParameterNames.SendHvacMessagesName] as Parameter<bool>;
            }
        }

        public Parameter<bool> DaliOccupancyReporting
        {
            get
            {
                return Parameters[ParameterNames.DaliOccupancyReportingName] as Parameter<bool>;
            }
        }

        /// <summary>
        /// Goes through the copy constructor, so the clone gets its own parameter dictionary and
        /// its own mode list.
        /// </summary>
        public override object Clone()
        {
            return new ActiLumeWiredGeneralViewModelData(this);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false for null or another view model type. Otherwise the result needs an equal
        /// FeatureVersion and AvailableModes in the same order, so [1, 2] against [2, 1] is
        /// unequal. HasEnabled must also match when compareEnable is set, and the parameters when
        /// compareConfiguration is set.
        /// </summary>
        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            var otherModel = other as ActiLumeWiredGeneralViewModelData;
            if (otherModel == null) return false;

            var isEqual = (FeatureVersion == otherModel.FeatureVersion);
            isEqual &= AvailableModes.SequenceEqual(otherModel.AvailableModes);

            if (compareEnable) isEqual &= (HasEnabled == otherModel.HasEnabled);
            if (compareConfiguration)
            {// ignore the calibrated setpoint since it is kinda read only
                isEqual &= ParametersAreEqualExcept(new List<string> { ParameterNames.CalibratedSetpointName }, otherModel);
            }

            return isEqual;
        }

        /// <summary>
        /// Throws ArgumentException unless model is an ActiLumeWiredGeneralViewModelData. The list
        /// is copied and base.Copy runs before the notification, so handlers observe the fully
        /// copied state.
        /// </summary>
        public override void Copy(FeatureViewModel model)
        {
            var otherModel = model as ActiLumeWiredGeneralViewModelData;
            if (otherModel == null) { throw new ArgumentException(Strings.CannotCopyBecauseCastIsWrong); }

            AvailableModes = new List<int>(otherModel.AvailableModes);

            base.Copy(otherModel);

            // invoke the event handler manually
            InvokeViewModelChanged(false);
        }

        /// <summary>
        /// Compares only AvailableModes, position by position. A null or differently typed other
        /// makes concreteViewModel null, and an int compared with a null int? is unequal, so the
        /// method returns false. Example: [1, 3] against [1, 4] has equal counts, index 1 differs,
        /// Any() is true, and the result is false.
        /// </summary>
        public override bool ExtendedEquals(FeatureViewModel other)
        {
            var concreteViewModel = other as ActiLumeWiredGeneralViewModelData;

            if (AvailableModes.Count != concreteViewModel?.AvailableModes.Count) return false;

            return !AvailableModes.Where((t, i) => t != concreteViewModel.AvailableModes[i]).Any();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Replaces Parameters with a new dictionary, discarding any earlier values and ranges, so
        /// it must run before ranges are set or values are copied. Keys come from ParameterNames,
        /// and four integer parameters also carry a Unit. It is sealed, so no subclass override can
        /// be called from this class's constructors before the subclass is initialised.
        /// </summary>
        public sealed override void InitializeParameterDictionary()
        {
            Parameters = new Dictionary<string, Parameter>()
            {
                { ParameterNames.ConfigurationName, new Parameter<int>(ParameterNames.ConfigurationName, Strings.ResourceText40) },
                { ParameterNames.Mode, new Parameter<int>(ParameterNames.Mode, Strings.ResourceText83) },
                { ParameterNames.IrChannelName, new Parameter<int>(ParameterNames.IrChannelName, Strings.ResourceText42) },
                { ParameterNames.RegionName, new Parameter<int>(ParameterNames.RegionName, Strings.ResourceText51) },
                { ParameterNames.OccupancySharingName, new Parameter<int>(ParameterNames.OccupancySharingName, Strings.ResourceText49) },
                { ParameterNames.LocalDaylightSensingName, new Parameter<bool>(ParameterNames.LocalDaylightSensingName, Strings.ResourceText43) },
                { ParameterNames.LocalPresenceSensingName, new Parameter<bool>(ParameterNames.LocalPresenceSensingName, Strings.ResourceText44) },
                { ParameterNames.PresenceSensorSensitivityName, new Parameter<int>(ParameterNames.PresenceSensorSensitivityName, Strings.ResourceText50) },
                { ParameterNames.CalibratedSetpointName, new Parameter<int>(ParameterNames.CalibratedSetpointName, Strings.ResourceText39) { Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Lux } },
                { ParameterNames.NightModeHoldTimeName, new Parameter<int>(ParameterNames.NightModeHoldTimeName, Strings.ResourceText47) { Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Minutes } },
                { ParameterNames.NightModeBackgroundLevelName, new Parameter<int>(ParameterNames.NightModeBackgroundLevelName, Strings.ResourceText46) { Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Percentage } },
                { ParameterNames.NightModeProlongTimeName, new Parameter<int>(ParameterNames.NightModeProlongTimeName, Strings.ResourceText48) { Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Minutes } },
                { ParameterNames.SendHvacMessagesName, new Parameter<bool>(ParameterNames.SendHvacMessagesName, Strings.ResourceText52) },
                { ParameterNames.DaliOccupancyReportingName, new Parameter<bool>(ParameterNames.DaliOccupancyReportingName, Strings.ResourceText41) },
            };
        }

        /// <summary>
        /// Set parameter values to some specific set of values
        /// </summary>
        internal void LoadDeviceDefaults(FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.IActiLumeWiredGeneralDeviceSpecificDefaults deviceDefaults)
        {
            // Overwrites all fourteen values in one pass from deviceDefaults, which
            // DeviceLayoutUpdater obtains from WiredDefaultsResolver. A null deviceDefaults throws
            // NullReferenceException here, before any value changes.
            Configuration.Value = deviceDefaults.Configuration;
            Mode.Value = deviceDefaults.Mode;
            IrChannel.Value = deviceDefaults.IrChannel;
            Region.Value = deviceDefaults.Region;
            OccupancySharing.Value = deviceDefaults.OccupancySharing;
            LocalDaylightSensing.Value = deviceDefaults.LocalDaylightSensing;
            LocalPresenceSensing.Value = deviceDefaults.LocalPresenceSensing;
            PresenceSensorSensitivity.Value = deviceDefaults.PresenceSensorSensitivity;
            // CalibratedSetpoint is loaded here even though EqualsViewModelFromDevice leaves it
            // out of its parameter comparison.
            CalibratedSetpoint.Value = deviceDefaults.CalibratedSetpoint;
            NightModeHoldTime.Value = deviceDefaults.NightModeHoldTime;
            NightModeBackgroundLevel.Value = deviceDefaults.NightModeBackgroundLevel;
            NightModeProlongTime.Value = deviceDefaults.NightModeProlongTime;
            SendHvacMessages.Value = deviceDefaults.SendHvacMessages;
            DaliOccupancyReporting.Value = deviceDefaults.DaliOccupancyReporting;
        }

        #endregion

        /// <summary>
        /// Keys shared by InitializeParameterDictionary, the constructor and the typed properties.
        /// Each returns the same literal on every access, so a key written in one place matches
        /// lookups in the others, and changing one value changes that key everywhere at once.
        /// </summary>
        private static class ParameterNames
        {
            public static string ConfigurationName => "ActiLumeWiredGeneral_Configuration";
            public static string Mode => "ActiLumeWiredGeneral_Mode";
            public static string IrChannelName => "ActiLumeWiredGeneral_IrChannel";
            public static string RegionName => "ActiLumeWiredGeneral_Region";
            public static string OccupancySharingName => "ActiLumeWiredGeneral_OccupancySharing";
            public static string LocalDaylightSensingName => "ActiLumeWiredGeneral_LocalDaylightSensing";
            public static string LocalPresenceSensingName => "ActiLumeWiredGeneral_LocalPresenceSensing";
            public static string PresenceSensorSensitivityName => "ActiLumeWiredGeneral_PresenceSensorSensitivity";
            public static string CalibratedSetpointName => "ActiLumeWiredGeneral_CalibratedSetpoint";
            public static string NightModeHoldTimeName => "ActiLumeWiredGeneral_NightModeHoldTime";
            public static string NightModeBackgroundLevelName => "ActiLumeWiredGeneral_NightModeBackgroundLevel";
            public static string NightModeProlongTimeName => "ActiLumeWiredGeneral_NightModeProlongTime";
            public static string SendHvacMessagesName => "ActiLumeWiredGeneral_SendHvacMessages";
            public static string DaliOccupancyReportingName => "ActiLumeWiredGeneral_DaliOccupancyReporting";
        }
    }
}
