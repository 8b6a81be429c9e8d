/*
 * Holds the editable settings of one wired mode as a dictionary of named parameters: timers, light
 * levels, five light groups, and mode-based and group-based linking values. Both constructors
 * build the dictionary through InitializeParameterDictionary and only then set ranges or copy
 * values, because that call replaces the whole dictionary. ApplyDeviceDefaults fills the values
 * for the stored mode from a defaults source. Clone and Copy carry state between instances. The
 * equality methods decide whether two instances share mode, flags and settings, and
 * FullFunctionality widens which parameters and groups they compare.
 */
using System.Collections.Generic;
using System.Linq;
using FeatureActiLume.ViewModelDefaults;
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults;
using FeatureGenerics.ViewModel;
using FeatureGenerics.Validator;
using static FeatureGenerics.FeatureGenericStrings;

namespace FeatureActiLume.ViewModel
{
    /// <summary>
    /// The mode count is fixed per instance, while the mode index can be overwritten by Copy. The
    /// parameter objects live in base.Parameters and are reached through the typed properties
    /// below.
    /// </summary>
    public class ActiLumeWiredModeViewModelData : FeatureViewModelWithFullFunctionality
    {
        #region Members

        /// <summary>
        /// Sizes the GroupData container, bounds the group loop in ApplyDeviceDefaults, and is the
        /// group count compared when FullFunctionality is true.
        /// </summary>
        private const int NUMBER_OF_GROUPS = 5;
        /// <summary>
        /// Number of entries in the mode-based linking container. It must be assigned before
        /// InitializeParameterDictionary runs, because that method reads it to size the container.
        /// </summary>
        private readonly int _numberOfModes;
        /// <summary>
        /// Mode index passed to every getter of the defaults source in ApplyDeviceDefaults and
        /// compared by both equality methods.
        /// </summary>
        private int _mode;

        #endregion

        #region Standard constructor

        /// <summary>
        /// Builds the dictionary, then sets Min and Max on each ranged parameter. Each cast uses
        /// as, so an entry of another type yields null and the property set throws
        /// NullReferenceException; a missing key makes the dictionary indexer throw instead.
        /// </summary>
        public ActiLumeWiredModeViewModelData(string featureId, string readableName, int mode, int numberOfModes, bool fullFunctionality, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            this.HasEnabled = false;
            this._mode = mode;
            // Both fields are set before the dictionary is built, since
            // InitializeParameterDictionary reads _numberOfModes. With numberOfModes 0, the
            // mode-based linking container would stay empty.
            this._numberOfModes = numberOfModes;
            this.FullFunctionality = fullFunctionality;

            this.ValidateModelDelegate = ActiLumeWiredModeRules.ApplyWiredModeRules;
            this.CorrectModelDelegate = ActiLumeWiredModeRules.ValidateWiredModeRules;
            // Replaces base.Parameters entirely, so every range and value assignment below must
            // come after this call or it would be lost.
            this.InitializeParameterDictionary();

            (this.Parameters[ActiLumeWiredModeParameters.HoldTimer] as Parameter<int>).Min = ActiLumeWiredModeViewModelDefaults.MinHoldTimer;
            (this.Parameters[ActiLumeWiredModeParameters.HoldTimer] as Parameter<int>).Max = ActiLumeWiredModeViewModelDefaults.MaxHoldTimer;

            (this.Parameters[ActiLumeWiredModeParameters.ProlongTimer] as Parameter<int>).Min = ActiLumeWiredModeViewModelDefaults.MinProlongTimer;
            (this.Parameters[ActiLumeWiredModeParameters.ProlongTimer] as Parameter<int>).Max = ActiLumeWiredModeViewModelDefaults.MaxProlongTimer;

            (this.Parameters[ActiLumeWiredModeParameters.SmartTimer] as Parameter<int>).Min = ActiLumeWiredModeViewModelDefaults.MinSmartTimer;
            (this.Parameters[ActiLumeWiredModeParameters.SmartTimer] as Parameter<int>).Max = ActiLumeWiredModeViewModelDefaults.MaxSmartTimer;

            // The range comes from the keys of the lookup table; keys 0, 1 and 2 would give Min 0
            // and Max 2. LINQ Min and Max throw InvalidOperationException on an empty key set.
            var lightStatusValues = ActiLumeWiredModeViewModelDefaults.LightStatusValues;
            (this.Parameters[ActiLumeWiredModeParameters.LightStatus] as Parameter<int>).Min = lightStatusValues.Keys.Min();
            (this.Parameters[ActiLumeWiredModeParameters.LightStatus] as Parameter<int>).Max = lightStatusValues.Keys.Max();

            (this.Parameters[ActiLumeWiredModeParameters.BackgroundLevel] as Parameter<int>).Min = ActiLumeWiredModeViewModelDefaults.MinBackgroundLevel;
            (this.Parameters[ActiLumeWiredModeParameters.BackgroundLevel] as Parameter<int>).Max = ActiLumeWiredModeViewModelDefaults.MaxBackgroundLevel;

            (this.Parameters[ActiLumeWiredModeParameters.DwellTime] as Parameter<int>).Min = ActiLumeWiredModeViewModelDefaults.MinDwellTime;
            (this.Parameters[ActiLumeWiredModeParameters.DwellTime] as Parameter<int>).Max = ActiLumeWiredModeViewModelDefaults.MaxDwellTime;

            (this.Parameters[ActiLumeWiredModeParameters.CalibratedSetpoint] as Parameter<int>).Min = ActiLumeWiredModeViewModelDefaults.MinCalibratedSetpoint;
            (this.Parameters[ActiLumeWiredModeParameters.CalibratedSetpoint] as Parameter<int>).Max = ActiLumeWiredModeViewModelDefaults.MaxCalibratedSetpoint;

            (this.Parameters[ActiLumeWiredModeParameters.DaylightRegulationCutoff] as Parameter<byte>).Min = ActiLumeWiredModeViewModelDefaults.MinDaylightRegulationCutoff;
            (this.Parameters[ActiLumeWiredModeParameters.DaylightRegulationCutoff] as Parameter<byte>).Max = ActiLumeWiredModeViewModelDefaults.MaxDaylightRegulationCutoff;
            (this.Parameters[ActiLumeWiredModeParameters.DaylightRegulationCutoff] as Parameter<byte>).Value = 1;

            // Both linking containers share one range, taken from the LinkingOptions keys and
            // computed once for the two loops below.
            var linkingMin = ActiLumeWiredModeViewModelDefaults.LinkingOptions.Keys.Min();
            var linkingMax = ActiLumeWiredModeViewModelDefaults.LinkingOptions.Keys.Max();

            // Grace timer, retention time and mode-based linking get ranges only with full
            // functionality; otherwise this constructor leaves their Min and Max untouched.
            if (fullFunctionality)
            {
                // Grace values
                var graceTimerValues = ActiLumeWiredModeViewModelDefaults.GraceTimerValues;
                (this.Parameters[ActiLumeWiredModeParameters.GraceTimer] as Parameter<int>).Min = graceTimerValues.Keys.Min();
                (this.Parameters[ActiLumeWiredModeParameters.GraceTimer] as Parameter<int>).Max = graceTimerValues.Keys.Max();

                // Retention time
                var retentionTimes = ActiLumeWiredModeViewModelDefaults.RetentionTimes;
                (this.Parameters[ActiLumeWiredModeParameters.RetentionTime] as Parameter<int>).Min = retentionTimes.Keys.Min();
                (this.Parameters[ActiLumeWiredModeParameters.RetentionTime] as Parameter<int>).Max = retentionTimes.Keys.Max();

                // One pass per mode-based linking entry, so the loop runs _numberOfModes times.
                for (int i = 0; i < (this.Parameters[ActiLumeWiredModeParameters.ModeBasedLinking] as ContainerParameter<Parameter<int>>).Parameters.Count; i++)
                {
                    (this.Parameters[ActiLumeWiredModeParameters.ModeBasedLinking] as ContainerParameter<Parameter<int>>).Parameters[i].Min = linkingMin;
                    (this.Parameters[ActiLumeWiredModeParameters.ModeBasedLinking] as ContainerParameter<Parameter<int>>).Parameters[i].Max = linkingMax;
                }
            }

            // Group-based linking always holds the two entries built in
            // InitializeParameterDictionary, and it gets its range whether or not full
            // functionality is on.
            for(int i = 0; i < (this.Parameters[ActiLumeWiredModeParameters.GroupBasedLinking] as ContainerParameter<Parameter<int>>).Parameters.Count; i++)
            {
                (this.Parameters[ActiLumeWiredModeParameters.GroupBasedLinking] as ContainerParameter<Parameter<int>>).Parameters[i].Min = linkingMin;
                (this.Parameters[ActiLumeWiredModeParameters.GroupBasedLinking] as ContainerParameter<Parameter<int>>).Parameters[i].Max = linkingMax;
            }
        }

        #endregion

        #region Copy constructor

        /// <summary>
        /// Used only by Clone. Parameters are rebuilt fresh and then filled by base.Copy, so the
        /// clone does not share parameter objects through this constructor. The number of modes
        /// sizes the mode-based linking before the dictionary is built; the linking and group 5
        /// flags, the device defaults and FullFunctionality are set before base.Copy runs.
        /// </summary>
        private ActiLumeWiredModeViewModelData(ActiLumeWiredModeViewModelData model)
            : base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            this._mode = model.Mode;
            this._numberOfModes = model._numberOfModes;
            this.InitializeParameterDictionary();
            this.HasGroupBasedLinking = model.HasGroupBasedLinking;
            this.HasModeBasedLinking = model.HasModeBasedLinking;
            this.HasGroup5 = model.HasGroup5;
            this.DeviceRealDefaults = model.DeviceRealDefaults;
            this.FullFunctionality = model.FullFunctionality;

            // Unlike the standard constructor, this one assigns no Min or Max and does not set
            // HasEnabled.
            this.ValidateModelDelegate = ActiLumeWiredModeRules.ApplyWiredModeRules;
            this.CorrectModelDelegate = ActiLumeWiredModeRules.ValidateWiredModeRules;
            // This calls base.Copy directly rather than the override, so the override's change
            // notification is not raised while cloning.
            base.Copy(model);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Within this class it is assigned only by the copy constructor, from the source; the Copy
        /// override leaves it as it was.
        /// </summary>
        public FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.IActiLumeWiredModeDeviceSpecificDefaults DeviceRealDefaults { get; set;}

        /// <summary>
        /// Read-only from outside. Within this class, Copy is the only path that changes the mode
        /// after construction.
        /// </summary>
        public int Mode { get { return _mode; } }

        /// <summary>
        /// Determines if the current group settings are linked with the other group settings.
        /// </summary>
        public bool HasGroupBasedLinking { get; set; }

        /// <summary>
        /// Determines if the current mode settings are linked with the other mode settings.
        /// </summary>
        public bool HasModeBasedLinking { get; set; }

        /// <summary>
        /// Carried into clones by the copy constructor; Copy and both equality methods ignore it.
        /// </summary>
        public bool HasGroup5 { get; set; }

        #region ActiLumeWiredModeParameters properties

        // All extra settings
        public Parameter<int> HoldTimer { get { return this.Parameters[ActiLumeWiredModeParameters.HoldTimer] as Parameter<int>; } }
        /// <summary>
        /// Each typed property looks up its key in Parameters on every call, so after the
        /// dictionary is replaced the properties return the new objects.
        /// </summary>
        public Parameter<int> ProlongTimer { get { return this.Parameters[ActiLumeWiredModeParameters.ProlongTimer] as Parameter<int>; } }
        /// <summary>
        /// Derived from the prolong timer in ApplyDeviceDefaults. When it is true on this instance,
        /// ConfigurationEquals skips comparing ProlongTimer.
        /// </summary>
        public Parameter<bool> ProlongTimeInfinite { get { return this.Parameters[ActiLumeWiredModeParameters.ProlongTimeInfinite] as Parameter<bool>; } }
        public Parameter<int> SmartTimer { get { return this.Parameters[ActiLumeWiredModeParameters.SmartTimer] as Parameter<int>; } }
        public Parameter<int> LightStatus { get { return this.Parameters[ActiLumeWiredModeParameters.LightStatus] as Parameter<int>; } }
        public Parameter<int> BackgroundLevel { get { return this.Parameters[ActiLumeWiredModeParameters.BackgroundLevel] as Parameter<int>; } }
        public Parameter<int> DwellTime { get { return this.Parameters[ActiLumeWiredModeParameters.DwellTime] as Parameter<int>; } }
        public Parameter<int> CalibratedSetpoint { get { return this.Parameters[ActiLumeWiredModeParameters.CalibratedSetpoint] as Parameter<int>; } }
        public Parameter<byte> DaylightRegulationCutoff { get { return this.Parameters[ActiLumeWiredModeParameters.DaylightRegulationCutoff] as Parameter<byte>; } }
        /// <summary>
        /// Five group entries, each holding the per-group settings that AreAllGroupParametersEqual
        /// compares one by one.
        /// </summary>
        public ContainerParameter<ActiLumeWiredModeGroupData> GroupData { get { return this.Parameters[ActiLumeWiredModeParameters.GroupData] as ContainerParameter<ActiLumeWiredModeGroupData>; } }
        public ContainerParameter<Parameter<int>> ModeBasedLinkingValues { get { return this.Parameters[ActiLumeWiredModeParameters.ModeBasedLinking] as ContainerParameter<Parameter<int>>; } }
        public ContainerParameter<Parameter<int>> GroupBasedLinkingValues { get { return this.Parameters[ActiLumeWiredModeParameters.GroupBasedLinking] as ContainerParameter<Parameter<int>>; } }

        /// <summary>
        /// Gets a range only with full functionality, but EqualsViewModelFromDevice compares it in
        /// every case.
        /// </summary>
        public Parameter<int> GraceTimer { get { return this.Parameters[ActiLumeWiredModeParameters.GraceTimer] as Parameter<int>; } }
        public Parameter<bool> GraceFading { get { return this.Parameters[ActiLumeWiredModeParameters.GraceFading] as Parameter<bool>; } }
        public Parameter<int> RetentionTime { get { return this.Parameters[ActiLumeWiredModeParameters.RetentionTime] as Parameter<int>; } }

        #endregion

        #endregion

        #region Functions

        #region FeatureViewModelImplementation

        /// <summary>
        /// Delegates to the private copy constructor, so the clone gets a freshly built dictionary
        /// rather than the same parameter objects.
        /// </summary>
        public override object Clone()
        {
            return new ActiLumeWiredModeViewModelData(this);
        }

        /// <summary>
        /// Returns false when other is not this type. Otherwise it ANDs the checks in order, and
        /// once one fails, &amp;&amp; short-circuits so the later Equals calls and
        /// ConfigurationEquals are not evaluated. Enable state and configuration count only when
        /// their flags are true. With both flags false, only the linking flags, mode, version,
        /// extension, grace and retention settings decide the result.
        /// </summary>
        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            var model = other as ActiLumeWiredModeViewModelData;
            if (model == null)
                return false;
            
            bool result = (this.HasEnabled == model.HasEnabled);
            result = result && (this.FullFunctionality == model.FullFunctionality);
            result = result && (this.FeatureVersion == model.FeatureVersion);
            result = result && (this.HasGroupBasedLinking == model.HasGroupBasedLinking);
            result = result && (this.GraceTimer.Equals(model.GraceTimer));
            result = result && (this.HasModeBasedLinking == model.HasModeBasedLinking);
            result = result && (this.FeatureIdExtension == model.FeatureIdExtension);
            result = result && (this.RetentionTime.Equals(model.RetentionTime));
            result = result && (this.Mode == model.Mode);

            if (compareEnable)
                result = result && (this.FeatureEnabled == model.FeatureEnabled);

            result = result && (this.GraceFading.Equals(model.GraceFading));

            if (compareConfiguration)
                result = result && this.ConfigurationEquals(model);

            return result;
        }

        /// <summary>
        /// Throws ArgumentException for any other type before touching state. Mode and the two
        /// linking flags are copied here; HasGroup5, DeviceRealDefaults and FullFunctionality are
        /// not, and base.Copy handles the remainder.
        /// </summary>
        public override void Copy(FeatureViewModel model)
        {
            var m = model as ActiLumeWiredModeViewModelData;
            if (m == null)
                throw new System.ArgumentException("The model is of the wrong type.");

            this._mode = m.Mode;
            this.HasModeBasedLinking = m.HasModeBasedLinking;
            this.HasGroupBasedLinking = m.HasGroupBasedLinking;

            // If base.Copy throws, the notification below is skipped, although mode and flags
            // above have already been overwritten.
            base.Copy(model);

            //After a successful Copy, we want to set isSynchronized false
            base.InvokeViewModelChanged(isSynchronized: false);
        }

        /// <summary>
        /// Compares only mode and the two linking flags and ignores parameter values. It returns
        /// false at the first difference or when other is a different type.
        /// </summary>
        public override bool ExtendedEquals(FeatureViewModel other)
        {
            var model = other as ActiLumeWiredModeViewModelData;
            if (model == null)
                return false;

            if (this.Mode != model.Mode)
                return false;

            if (this.HasGroupBasedLinking != model.HasGroupBasedLinking)
                return false;

            if (this.HasModeBasedLinking != model.HasModeBasedLinking)
                return false;

            return true;
        }

        /// <summary>
        /// Sealed, so no subclass override can run from the constructors. It builds new parameter
        /// objects on every call and replaces base.Parameters, discarding earlier values and
        /// ranges. For example, with _numberOfModes 3, mode-based linking gets three entries
        /// labelled with 1, 2 and 3, group data gets five and group-based linking gets two.
        /// </summary>
        public sealed override void InitializeParameterDictionary()
        {
            // GroupValues
            var groupData = new ContainerParameter<ActiLumeWiredModeGroupData>(ActiLumeWiredModeParameters.GroupData, Strings.ResourceText65);

            // Labels are one-based: index 0 is formatted with 1.
            for (int i = 0; i < NUMBER_OF_GROUPS; i++)
                groupData.Parameters.Add(new ActiLumeWiredModeGroupData(ActiLumeWiredModeParameters.GroupModeValue, string.Format(Strings.ResourceText66, i + 1)));

            // Light Linking
            var modeBasedLinking = new ContainerParameter<Parameter<int>>(ActiLumeWiredModeParameters.ModeBasedLinking, Strings.ResourceText27);
            for (int i = 0; i < _numberOfModes; i++)
                modeBasedLinking.Parameters.Add(new Parameter<int>(ActiLumeWiredModeParameters.ModeBasedLinkingValue, string.Format(Strings.ResourceText70, i + 1)));

            var groupBasedLinking = new ContainerParameter<Parameter<int>>(ActiLumeWiredModeParameters.GroupBasedLinking, Strings.ResourceText64);

            // Exactly two group-based linking entries, which caps the length of the defaults array
            // ApplyDeviceDefaults may write into them.
            groupBasedLinking.Parameters.Add(new Parameter<int>(ActiLumeWiredModeParameters.GroupBasedLinkingValue, Strings.ResourceText54));
            groupBasedLinking.Parameters.Add(new Parameter<int>(ActiLumeWiredModeParameters.GroupBasedLinkingValue, Strings.ResourceText75));

            // Units are attached here; ranges are left to the standard constructor.
            base.Parameters = new Dictionary<string, Parameter>()
            {
                { ActiLumeWiredModeParameters.HoldTimer, new Parameter<int>(ActiLumeWiredModeParameters.HoldTimer, Strings.ResourceText67) { Unit = ViewModel_HalfMinutes } },
                { ActiLumeWiredModeParameters.ProlongTimer, new Parameter<int>(ActiLumeWiredModeParameters.ProlongTimer, Strings.ResourceText73) { Unit = ViewModel_Minutes } },
                { ActiLumeWiredModeParameters.ProlongTimeInfinite, new Parameter<bool>(ActiLumeWiredModeParameters.ProlongTimeInfinite, Strings.ResourceText72) },
                { ActiLumeWiredModeParameters.SmartTimer, new Parameter<int>(ActiLumeWiredModeParameters.SmartTimer, Strings.ResourceText76) { Unit = ViewModel_Minutes } },
                { ActiLumeWiredModeParameters.LightStatus, new Parameter<int>(ActiLumeWiredModeParameters.LightStatus, Strings.ResourceText68) },
                { ActiLumeWiredModeParameters.BackgroundLevel, new Parameter<int>(ActiLumeWiredModeParameters.BackgroundLevel, Strings.ResourceText53) { Unit = ViewModel_Percentage } },
                { ActiLumeWiredModeParameters.DwellTime, new Parameter<int>(ActiLumeWiredModeParameters.DwellTime, Strings.ResourceText61) { Unit = ViewModel_Seconds } },
                { ActiLumeWiredModeParameters.CalibratedSetpoint, new Parameter<int>(ActiLumeWiredModeParameters.CalibratedSetpoint, Strings.ResourceText55) { Unit = ViewModel_Lux } },
                { ActiLumeWiredModeParameters.DaylightRegulationCutoff, new Parameter<byte>(ActiLumeWiredModeParameters.DaylightRegulationCutoff, Strings.ResourceText58) { Unit = ViewModel_Percentage } },
                { ActiLumeWiredModeParameters.GroupData, groupData },
                { ActiLumeWiredModeParameters.ModeBasedLinking, modeBasedLinking },
                { ActiLumeWiredModeParameters.GroupBasedLinking, groupBasedLinking },
                { ActiLumeWiredModeParameters.GraceTimer, new Parameter<int>(ActiLumeWiredModeParameters.GraceTimer, Strings.ResourceText63) { Unit = ViewModel_Seconds } },
                { ActiLumeWiredModeParameters.GraceFading, new Parameter<bool>(ActiLumeWiredModeParameters.GraceFading, Strings.ResourceText62) },
                { ActiLumeWiredModeParameters.RetentionTime, new Parameter<int>(ActiLumeWiredModeParameters.RetentionTime, Strings.ResourceText74) { Unit = ViewModel_Minutes } }
            };
        }

        #endregion

        /// <summary>
        /// Writes the defaults for the stored mode into every parameter except
        /// DaylightRegulationCutoff, which keeps its current value. Linking arrays are written up
        /// to their own length, so a shorter array leaves the remaining entries unchanged. An array
        /// must not be longer than its container: two group links or _numberOfModes mode links.
        /// </summary>
        internal void ApplyDeviceDefaults(IActiLumeWiredModeDeviceSpecificDefaults deviceDefaults)
        {
            this.HoldTimer.Value = deviceDefaults.GetHoldTimer(_mode);
            this.ProlongTimer.Value = deviceDefaults.GetProlongTimer(_mode);
            // The infinite flag is derived rather than fetched. It is true only when the prolong
            // timer equals ResourceLoader.GetInt(20), so it must be set after ProlongTimer.
            this.ProlongTimeInfinite.Value = this.ProlongTimer.Value == ResourceLoader.GetInt(20);
            this.SmartTimer.Value = deviceDefaults.GetSmartTimer(_mode);
            this.LightStatus.Value = deviceDefaults.GetLightStatus(_mode);
            this.BackgroundLevel.Value = deviceDefaults.GetBackgroundLevel(_mode);
            this.DwellTime.Value = deviceDefaults.GetDwellTime(_mode);
            this.CalibratedSetpoint.Value = deviceDefaults.GetCalibratedSetpoint(_mode);

            var groupBasedLinkingValues = deviceDefaults.GetGroupBasedLinkingValues(_mode);
            for (int i = 0; i < groupBasedLinkingValues.Length; i++)
                this.GroupBasedLinkingValues.Parameters[i].Value = groupBasedLinkingValues[i];

            var modeBasedLinkingValues = deviceDefaults.GetModeBasedLinkingValues(_mode);
            for (int i = 0; i < modeBasedLinkingValues.Length; i++)
                this.ModeBasedLinkingValues.Parameters[i].Value = modeBasedLinkingValues[i];

            // Each of the five groups gets its own defaults, fetched by mode and zero-based group
            // index.
            for (int i = 0; i < NUMBER_OF_GROUPS; i++)
            {
                this.GroupData.Parameters[i].OccupancyMode.Value = deviceDefaults.GetOccupancyMode(_mode, i);
                this.GroupData.Parameters[i].DaylightOverride.Value = deviceDefaults.GetDaylightOverride(_mode, i);
                this.GroupData.Parameters[i].DaylightSwitching.Value = deviceDefaults.GetDaylightSwitching(_mode, i);
                this.GroupData.Parameters[i].SwitchOnLevel.Value = deviceDefaults.GetSwitchOnLevel(_mode, i);
                this.GroupData.Parameters[i].DaylightRegulation.Value = deviceDefaults.GetDaylightRegulation(_mode, i);
                this.GroupData.Parameters[i].DaylightOffset.Value = deviceDefaults.GetDaylightRegulationOffset(_mode, i);
            }

            this.GraceTimer.Value = deviceDefaults.GetGraceTimer(_mode);
            this.GraceFading.Value = deviceDefaults.GetGraceFading(_mode);
            this.RetentionTime.Value = deviceDefaults.GetRetentionTime(_mode);
        }

        /// <summary>
        /// Compares all parameters except ProlongTimer through the base helper, then adds the
        /// checks that depend on this instance's flags; any false check makes the whole result
        /// false.
        /// </summary>
        private bool ConfigurationEquals(ActiLumeWiredModeViewModelData viewModel)
        {
            bool result = this.ParametersAreEqualExcept(new List<string> { ActiLumeWiredModeParameters.ProlongTimer }, viewModel);

            // Only this instance's infinite flag decides whether ProlongTimer is compared; the
            // other model's flag is not read here.
            if (!this.ProlongTimeInfinite.Value)
                result = result && this.ProlongTimer.Equals(viewModel.ProlongTimer);

            result = result && AreAllGroupParametersEqual(viewModel);

            // Grace, retention and mode-based linking are compared only with full functionality,
            // and mode linking additionally requires HasModeBasedLinking.
            if (this.FullFunctionality)
            {
                result = result && this.GraceTimer.Equals(viewModel.GraceTimer);
                result = result && this.GraceFading.Equals(viewModel.GraceFading);
                result = result && this.RetentionTime.Equals(viewModel.RetentionTime);

                if (this.HasModeBasedLinking)
                {
                    // Loops over this instance's count and indexes the other container at the same
                    // positions, which lines up when both were built with the same number of
                    // modes.
                    for (int i = 0; i < this.ModeBasedLinkingValues.Parameters.Count; i++)
                        result = result && this.ModeBasedLinkingValues.Parameters[i].Equals(viewModel.ModeBasedLinkingValues.Parameters[i]);
                }
            }

            // Group-based linking is compared whenever HasGroupBasedLinking is set, with or
            // without full functionality.
            if (this.HasGroupBasedLinking)
            {
                for (int i = 0; i < this.GroupBasedLinkingValues.Parameters.Count; i++)
                    result = result && this.GroupBasedLinkingValues.Parameters[i].Equals(viewModel.GroupBasedLinkingValues.Parameters[i]);
            }

            return result;
        }

        /// <summary>
        /// Returns false when the group counts differ. With full functionality it compares all five
        /// groups; otherwise the count comes from ResourceLoader.GetInt(8), and if that exceeds the
        /// groups present the result is false. For example, full functionality with five groups on
        /// both sides compares indices 0 to 4, stopping at the first differing setting.
        /// </summary>
        private bool AreAllGroupParametersEqual(ActiLumeWiredModeViewModelData viewModel)
        {
            int groups = this.GroupData.Parameters.Count;
            int viewModelGroups = viewModel.GroupData.Parameters.Count;

            if (groups != viewModelGroups)
                return false;

            int groupsToCompare = this.FullFunctionality ? NUMBER_OF_GROUPS : ResourceLoader.GetInt(8);

            if (groups < groupsToCompare)
                return false;

            for (int i = 0; i < groupsToCompare; i++)
            {
                var lightGroup1 = this.GroupData.Parameters[i];
                var lightGroup2 = viewModel.GroupData.Parameters[i];

                // Six settings are compared per group in this order, and any difference ends the
                // comparison immediately.
                if (!lightGroup1.OccupancyMode.Equals(lightGroup2.OccupancyMode))
                    return false;

                if (!lightGroup1.DaylightSwitching.Equals(lightGroup2.DaylightSwitching))
                    return false;

                if (!lightGroup1.DaylightOverride.Equals(lightGroup2.DaylightOverride))
                    return false;

                if (!lightGroup1.SwitchOnLevel.Equals(lightGroup2.SwitchOnLevel))
                    return false;

                if (!lightGroup1.DaylightRegulation.Equals(lightGroup2.DaylightRegulation))
                    return false;

                if (!lightGroup1.DaylightOffset.Equals(lightGroup2.DaylightOffset))
                    return false;
            }

            return true;
        }

        #endregion
    }
}
