/*
 * Holds ten ActiLume settings, each stored as a typed parameter in the base class's Parameters
 * dictionary under a key from the nested ParameterKeys class. Both constructors build that
 * dictionary first. The public constructor then bounds the integer parameters from the keys of the
 * default lookup tables, while the copy constructor fills values from another model. Device
 * comparison and default application read and write through the typed accessor properties.
 * FullFunctionality decides whether fade time takes part in the comparison.
 */
using FeatureActiLume.ViewModelDefaults;
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults;
using FeatureGenerics;
using FeatureGenerics.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FeatureActiLume.ViewModel {
    /// <summary>
    /// Provides all shared model data of an ActiLume.
    /// </summary>
    public class ActiLumeGeneralViewModelData : FeatureViewModelWithFullFunctionality {
        #region Constructors

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public ActiLumeGeneralViewModelData(string featureId, string readableName,
                                            bool fullFunctionality,
                                            int featureVersion = 1,
                                            int? featureIdExtension = null) : base(featureId, readableName, featureVersion, featureIdExtension) {
            // HasEnabled comes from a shared default rather than from a constructor argument.
            HasEnabled = ActiLumeGeneralViewModelDefaults.HasEnabled;

            // FullFunctionality is not one of the parameters in the dictionary, so Copy and the
            // copy constructor copy it explicitly and the equality methods compare it on its own.
            FullFunctionality = fullFunctionality;

            // Only the keys of these lookup tables are used: each integer parameter's Min and Max
            // become the smallest and largest key, so keys 0, 1 and 2 give a range of 0 to 2. An
            // empty table would make Min() throw InvalidOperationException. The calibrated
            // setpoint is the one integer parameter bounded by fixed constants instead.
            Dictionary<int, string> configurations = ActiLumeGeneralViewModelDefaults.Configurations;
            Dictionary<int, string> modes = ActiLumeGeneralViewModelDefaults.Modes;
            Dictionary<int, string> occupancyModes = ActiLumeGeneralViewModelDefaults.OccupancyModes;
            Dictionary<int, string> irChannels = ActiLumeGeneralViewModelDefaults.IrChannels;
            Dictionary<int, string> regions = ActiLumeGeneralViewModelDefaults.Regions;
            Dictionary<int, string> fadeTimes = ActiLumeGeneralViewModelDefaults.FadeTimes;

            // Must run before the bound assignments below, which look parameters up by key in the
            // dictionary it creates; calling it afterwards would replace the parameters and drop
            // these bounds.
            InitializeParameterDictionary();

            ((Parameter<int>)Parameters[ActiLumeGeneralViewModelData.ParameterKeys.ConfigurationKey]).Min = configurations.Keys.Min();
            ((Parameter<int>)Parameters[ActiLumeGeneralViewModelData.ParameterKeys.ConfigurationKey]).Max = configurations.Keys.Max();

            ((Parameter<int>)Parameters[ActiLumeGeneralViewModelData.ParameterKeys.Mode]).Min = modes.Keys.Min();
            ((Parameter<int>)Parameters[ActiLumeGeneralViewModelData.ParameterKeys.Mode]).Max = modes.Keys.Max();

            // Same cast-and-bound pattern, held in a local so the dictionary is read once; like
            // the other casts, it throws if the key is missing or does not hold an integer
            // parameter.
            Parameter<int> occupancySharingParameter = (Parameter<int>)Parameters[ActiLumeGeneralViewModelData.ParameterKeys.OccupancySharingKey];
            occupancySharingParameter.Min = occupancyModes.Keys.Min();
            occupancySharingParameter.Max = occupancyModes.Keys.Max();

            ((Parameter<int>)Parameters[ActiLumeGeneralViewModelData.ParameterKeys.IrChannelKey]).Min = irChannels.Keys.Min();
            ((Parameter<int>)Parameters[ActiLumeGeneralViewModelData.ParameterKeys.IrChannelKey]).Max = irChannels.Keys.Max();

            ((Parameter<int>)Parameters[ActiLumeGeneralViewModelData.ParameterKeys.RegionKey]).Min = regions.Keys.Min();
            ((Parameter<int>)Parameters[ActiLumeGeneralViewModelData.ParameterKeys.RegionKey]).Max = regions.Keys.Max();

            ((Parameter<int>)Parameters[ActiLumeGeneralViewModelData.ParameterKeys.FadeTimeKey]).Min = fadeTimes.Keys.Min();
            ((Parameter<int>)Parameters[ActiLumeGeneralViewModelData.ParameterKeys.FadeTimeKey]).Max = fadeTimes.Keys.Max();

            ((Parameter<int>)Parameters[ActiLumeGeneralViewModelData.ParameterKeys.CalibratedSetpointKey]).Min = ActiLumeGeneralViewModelDefaults.MinCalibratedSetpoint;
            ((Parameter<int>)Parameters[ActiLumeGeneralViewModelData.ParameterKeys.CalibratedSetpointKey]).Max = ActiLumeGeneralViewModelDefaults.MaxCalibratedSetpoint;
        }

        #endregion Public Constructors

        #region Protected Constructors

        /// <summary>
        /// Initializes a new instance of this class. Copy constructor.
        /// </summary>
        /// <param name="model"></param>
        protected ActiLumeGeneralViewModelData(ActiLumeGeneralViewModelData model) : base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension) {
            // Set directly because the call below goes to base.Copy, not to this class's Copy
            // override, which is where FullFunctionality would otherwise be copied.
            this.FullFunctionality = model.FullFunctionality;

            // Rebuilds the dictionary so the new instance gets its own parameter objects before
            // the copy fills them; this constructor does not set any Min or Max itself.
            InitializeParameterDictionary();

            // Calls base.Copy rather than the override, skipping the override's type check and its
            // InvokeViewModelChanged call while the object is still being constructed.
            base.Copy(model);
        }
        #endregion Protected Constructors

        #endregion Constructors

        #region Properties

        #region User-configurable properties

        /// <summary>
        /// Region Parameter.
        /// </summary>
        public Parameter<int> Region => (Parameter<int>)Parameters[ParameterKeys.RegionKey];

        /// <summary>
        /// Special Mode Parameter.
        /// </summary>
        public Parameter<int> Mode => (Parameter<int>)Parameters[ParameterKeys.Mode];

        /// <summary>
        /// Calibrated Setpoint Parameter.
        /// </summary>
        public Parameter<int> CalibratedSetpoint => (Parameter<int>)Parameters[ParameterKeys.CalibratedSetpointKey];

        /// <summary>
        /// Configuration Parameter.
        /// </summary>
        public Parameter<int> Configuration => (Parameter<int>)Parameters[ParameterKeys.ConfigurationKey];

        /// <summary>
        /// HVAC Parameter.
        /// </summary>
        public Parameter<bool> SendHvacMessages => (Parameter<bool>)Parameters[ParameterKeys.SendHvacMessagesKey];

        /// <summary>
        /// Occupany Sharing Parameter.
        /// </summary>
        public Parameter<int> OccupancySharing => (Parameter<int>)Parameters[ParameterKeys.OccupancySharingKey];

        /// <summary>
        /// Fade Time Parameter.
        /// </summary>
        public Parameter<int> FadeTime => (Parameter<int>)Parameters[ParameterKeys.FadeTimeKey];

        /// <summary>
        /// IR Channel Parameter.
        /// </summary>
        public Parameter<int> IrChannel => (Parameter<int>)Parameters[ParameterKeys.IrChannelKey];

        /// <summary>
        /// Burn In Parameter.
        /// </summary>
        public Parameter<bool> BurnIn => (Parameter<bool>)Parameters[ParameterKeys.BurnInKey];

        /// <summary>
        /// Walk Test Parameter.
        /// </summary>
        public Parameter<bool> WalkTest => (Parameter<bool>)Parameters[ParameterKeys.WalkTestKey];

        #endregion User-configurable properties



        #endregion Properties

        #region Methods

        #region Public Methods

        /// <summary>
        /// See <see cref="FeatureViewModel.Clone"/> for details.
        /// </summary>
        public override object Clone() {
            // Goes through the copy constructor, so the clone gets its own parameter dictionary
            // and takes FullFunctionality from this instance.
            return new ActiLumeGeneralViewModelData(this);
        }

        /// <summary>
        /// See <see cref="FeatureViewModel.EqualsViewModelFromDevice"/> for details.
        /// </summary>
        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration) {
            // A null argument, or a model of any other type, makes the comparison false straight
            // away.
            ActiLumeGeneralViewModelData otherModel = other as ActiLumeGeneralViewModelData;

            if (otherModel is null) {
                return false;
            }

            // Results are combined with &=, so every selected comparison is evaluated and the
            // result stays true only if all of them match; HasEnabled is always compared.
            bool resultTemp = HasEnabled == otherModel.HasEnabled;

            // The enabled state counts only when the caller asks for it, so a model that differs
            // only in FeatureEnabled still matches when compareEnable is false.
            if (compareEnable) {
                resultTemp &= FeatureEnabled == otherModel.FeatureEnabled;
            }

            resultTemp &= FeatureVersion == otherModel.FeatureVersion;
            // Because FullFunctionality must match here, the fade-time check below depends only on
            // this instance's flag.
            resultTemp &= FullFunctionality == otherModel.FullFunctionality;

            // With compareConfiguration false, only HasEnabled, the optional enabled state, the
            // version and FullFunctionality decide the result; with it true, each setting is also
            // compared through Parameter.Equals.
            if (compareConfiguration == true) { // Configs done separately, not as part of full equals
                resultTemp &= Region.Equals(otherModel.Region);
                resultTemp &= Configuration.Equals(otherModel.Configuration);
                resultTemp &= Mode.Equals(otherModel.Mode);
                resultTemp &= BurnIn.Equals(otherModel.BurnIn);
                resultTemp &= SendHvacMessages.Equals(otherModel.SendHvacMessages);
                resultTemp &= WalkTest.Equals(otherModel.WalkTest);
                resultTemp &= IrChannel.Equals(otherModel.IrChannel);
                resultTemp &= CalibratedSetpoint.Equals(otherModel.CalibratedSetpoint);
                resultTemp &= OccupancySharing.Equals(otherModel.OccupancySharing);

                // Example: two models with FullFunctionality false that differ only in FadeTime
                // compare equal, while with FullFunctionality true the same pair compares unequal.
                if (FullFunctionality == true) { // Fade Time can be Invalid when not fully featured
                    resultTemp &= FadeTime.Equals(otherModel.FadeTime);
                }
            }
            return resultTemp;
        }

        /// <summary>
        /// See <see cref="FeatureViewModel.Copy(FeatureViewModel)"/> for details.
        /// </summary>
        public override void Copy(FeatureViewModel model) {
            ActiLumeGeneralViewModelData otherModel = model as ActiLumeGeneralViewModelData;

            // Unlike the equality methods, Copy rejects a null or foreign model with an exception
            // instead of returning quietly.
            if (otherModel is null) {
                throw new ArgumentException("The model to copy is null or not a general ActiLume model.");
            }

            // FullFunctionality is copied here because it is not one of the parameters; base.Copy
            // then runs on the same model.
            this.FullFunctionality = otherModel.FullFunctionality;
            base.Copy(model);

            // One change notification is raised after the copy has finished, so listeners see the
            // completed state.
            base.InvokeViewModelChanged(true);
        }

        /// <summary>
        /// See <see cref="FeatureViewModel.ExtendedEquals(FeatureViewModel)"/> for details.
        /// </summary>
        public override bool ExtendedEquals(FeatureViewModel other) {
            ActiLumeGeneralViewModelData otherModel = other as ActiLumeGeneralViewModelData;
            
            // otherModel?.FullFunctionality is a nullable bool that is null for a null or
            // non-ActiLume argument, and it never equals a bool, so such arguments return false
            // instead of throwing.
            return (FullFunctionality == otherModel?.FullFunctionality);
        }

        /// <summary>
        /// See <see cref="FeatureViewModel.InitializeParameterDictionary"/> for details.
        /// </summary>
        public override sealed void InitializeParameterDictionary() {
            // Replaces the whole dictionary with ten new parameter objects, so calling it on a
            // live model discards the current values and the Min and Max set by the constructor.
            // The method is sealed so that both constructors, which call it, always run this
            // version. The collection initializer uses Add, so a repeated key would throw
            // ArgumentException. Only the calibrated setpoint and fade time carry a unit, and HVAC
            // messages, burn-in and walk test are the boolean parameters.
            Parameters = new Dictionary<string, Parameter>() {
                    { ActiLumeGeneralViewModelData.ParameterKeys.RegionKey, new Parameter<int>(ActiLumeGeneralViewModelData.ParameterKeys.RegionKey, Strings.ResourceText08) },
                    { ActiLumeGeneralViewModelData.ParameterKeys.Mode, new Parameter<int>(ActiLumeGeneralViewModelData.ParameterKeys.Mode, Strings.ResourceText06) },
                    { ActiLumeGeneralViewModelData.ParameterKeys.CalibratedSetpointKey, new Parameter<int>(ActiLumeGeneralViewModelData.ParameterKeys.CalibratedSetpointKey, Strings.ResourceText02) { Unit = FeatureGenericStrings.ViewModel_Lux } },
                    { ActiLumeGeneralViewModelData.ParameterKeys.ConfigurationKey, new Parameter<int>(ActiLumeGeneralViewModelData.ParameterKeys.ConfigurationKey, Strings.ResourceText03)},
                    { ActiLumeGeneralViewModelData.ParameterKeys.SendHvacMessagesKey, new Parameter<bool>(ActiLumeGeneralViewModelData.ParameterKeys.SendHvacMessagesKey, Strings.ResourceText09)},
                    { ActiLumeGeneralViewModelData.ParameterKeys.OccupancySharingKey, new Parameter<int>(ActiLumeGeneralViewModelData.ParameterKeys.OccupancySharingKey, Strings.ResourceText07) },
                    { ActiLumeGeneralViewModelData.ParameterKeys.FadeTimeKey, new Parameter<int>(ActiLumeGeneralViewModelData.ParameterKeys.FadeTimeKey, Strings.ResourceText04) { Unit = FeatureGenericStrings.ViewModel_Seconds } },
                    { ActiLumeGeneralViewModelData.ParameterKeys.IrChannelKey, new Parameter<int>(ActiLumeGeneralViewModelData.ParameterKeys.IrChannelKey, Strings.ResourceText05) },
                    { ActiLumeGeneralViewModelData.ParameterKeys.BurnInKey, new Parameter<bool>(ActiLumeGeneralViewModelData.ParameterKeys.BurnInKey, Strings.ResourceText01)},
                    { ActiLumeGeneralViewModelData.ParameterKeys.WalkTestKey, new Parameter<bool>(ActiLumeGeneralViewModelData.ParameterKeys.WalkTestKey, Strings.ResourceText10)}
            };
        }

        /// <summary>
        /// Writes all ten parameter values from the device defaults and leaves FullFunctionality,
        /// the enabled state and the Min and Max bounds untouched. Unlike Copy, this method does
        /// not call InvokeViewModelChanged. A null defaults object fails at the first assignment
        /// with NullReferenceException.
        /// </summary>
        internal void ApplyDeviceDefaults(IActiLumeGeneralDeviceSpecificDefaults defaults) {
            this.Region.Value = defaults.Region;
            this.Mode.Value = defaults.Mode;
            this.CalibratedSetpoint.Value = defaults.CalibratedSetpoint;
            this.Configuration.Value = defaults.Configuration;
            this.SendHvacMessages.Value = defaults.SendHvacMessages;
            this.OccupancySharing.Value = defaults.OccupancySharing;
            this.FadeTime.Value = defaults.FadeTime;
            this.IrChannel.Value = defaults.IrChannel;
            this.BurnIn.Value = defaults.BurnIn;
            this.WalkTest.Value = defaults.WalkTest;
        }
        #endregion Public Methods

        #region Protected methods



        #endregion Protected methods

        #endregion Internal methods
        #region subclass

        /// <summary>
        /// These strings serve both as the dictionary keys and as the names passed to each
        /// Parameter, so renaming one changes the key that Parameters is indexed by, and every key
        /// must stay distinct. Because the class is private, outside code reaches the parameters
        /// only through the typed properties.
        /// </summary>
        private static class ParameterKeys {
            #region Properties

            /// <summary>
            /// Parameter key for Region.
            /// </summary>
            public static string RegionKey => "Region";

            /// <summary>
            /// Parameter key for Special Mode.
            /// </summary>
            public static string Mode => "Mode";

            /// <summary>
            /// Parameter key for CS.
            /// </summary>
            public static string CalibratedSetpointKey => "CalibratedSetpoint";

            /// <summary>
            /// Parameter key for Configuration.
            /// </summary>
            public static string ConfigurationKey => "Configuration";

            /// <summary>
            /// Parameter key for SendHvacMessages.
            /// </summary>
            public static string SendHvacMessagesKey => "SendHvacMessages";

            /// <summary>
            /// Parameter key for Occupancy Sharing.
            /// </summary>
            public static string OccupancySharingKey => "OccupancySharing";

            /// <summary>
            /// Parameter key for Fade Time.
            /// </summary>
            public static string FadeTimeKey => "FadeTime";

            /// <summary>
            /// Parameter key for IR Channel.
            /// </summary>
            public static string IrChannelKey => "IrChannel";

            /// <summary>
            /// Parameter key for Burn In.
            /// </summary>
            public static string BurnInKey => "BurnIn";

            /// <summary>
            /// Parameter key for Walk Test.
            /// </summary>
            public static string WalkTestKey => "WalkTest";

            #endregion Properties
        }
        #endregion subclass

    }
}
