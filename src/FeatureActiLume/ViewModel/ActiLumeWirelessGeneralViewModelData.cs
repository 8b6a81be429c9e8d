/*
 * Holds the configuration of the ActiLume wireless general feature as seven typed parameters in
 * the base class's Parameters dictionary, keyed by the ParameterKeys strings, along with the list
 * of modes the device allows. The constructor builds the dictionary first, then seeds each
 * parameter's value from ActiLumeWirelessGeneralViewModelDefaults, and also Min and Max for the
 * integer ones, taking the Mode range from the available modes. Clone, the copy constructor and
 * Copy each give the instance its own AvailableModes list before handing the rest to base.Copy.
 * ApplyDeviceDefaults later overwrites only the values with device-specific ones. Both equality
 * methods compare the mode list in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults;
using FeatureGenerics.Validator;
using FeatureGenerics.ViewModel;

namespace FeatureActiLume.ViewModel
{
    public class ActiLumeWirelessGeneralViewModelData : FeatureViewModel
    {
        #region Fields
        #endregion

        #region Constructor
        public ActiLumeWirelessGeneralViewModelData(string featureId, string readableName, List<int> availableModes, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            // Only this constructor sets HasEnabled from the defaults; the copy constructor does
            // not set it itself.
            HasEnabled = FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.HasEnabled;
            // The caller's list is stored as given, not copied, so later changes to it show up
            // here; a null list makes the Any() calls below throw ArgumentNullException.
            this.AvailableModes = availableModes;
            ValidateModelDelegate = ActiLumeWirelessGeneralRules.ApplyWirelessGeneralRules;
            CorrectModelDelegate = ActiLumeWirelessGeneralRules.ValidateWirelessGeneralRules;
            // Must run before any Parameters lookup below, or the casts find no entries. For Mode,
            // availableModes {3, 1, 2} gives Min 1, Max 3 and Value 1, while an empty list puts
            // the default Mode into all three. IrChannel takes its range from the keys of the
            // IrChannels dictionary and starts at the smallest key.
            InitializeParameterDictionary();
            ((Parameter<int>) Parameters[ParameterKeys.Mode]).Min = AvailableModes.Any()
                    ? AvailableModes.Min()
                    : FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.Mode;

            ((Parameter<int>) Parameters[ParameterKeys.Mode]).Max = AvailableModes.Any()
                ? AvailableModes.Max()
                : FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.Mode;

            ((Parameter<int>)Parameters[ParameterKeys.Mode]).Value = AvailableModes.Any()
                ? AvailableModes.Min()
                : FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.Mode;

            //default values will be get from ViewModelDefaults

            var irChannels = FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.IrChannels;
            ((Parameter<int>)Parameters[ParameterKeys.IrChannelKey]).Min = irChannels.Keys.Min();
            ((Parameter<int>)Parameters[ParameterKeys.IrChannelKey]).Max = irChannels.Keys.Max();
            ((Parameter<int>)Parameters[ParameterKeys.IrChannelKey]).Value = irChannels.Keys.Min();

            ((Parameter<int>)Parameters[ParameterKeys.RegionKey]).Min = FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.MinRegion;
            ((Parameter<int>)Parameters[ParameterKeys.RegionKey]).Max = FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.MaxRegion;
            ((Parameter<int>)Parameters[ParameterKeys.RegionKey]).Value = FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.Region;

            ((Parameter<int>)Parameters[ParameterKeys.CalibratedSetpointKey]).Min = FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.MinCalibratedSetpoint;
            ((Parameter<int>)Parameters[ParameterKeys.CalibratedSetpointKey]).Max = FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.MaxCalibratedSetpoint;
            ((Parameter<int>)Parameters[ParameterKeys.CalibratedSetpointKey]).Value = FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.CalibratedSetpoint;

            ((Parameter<int>) Parameters[ParameterKeys.IrChannelKey]).Value = irChannels.Keys.Min();

            ((Parameter<int>) Parameters[ParameterKeys.SetpointCorrectionFactorKey]).Min = FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.MinSetpointCorrectionFactor;
            ((Parameter<int>)Parameters[ParameterKeys.SetpointCorrectionFactorKey]).Max = FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.MaxSetpointCorrectionFactor;
            ((Parameter<int>)Parameters[ParameterKeys.SetpointCorrectionFactorKey]).Value = FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.SetpointCorrectionFactor;

            // As with IrChannels, only the keys of this dictionary are used: keys {0, 1, 2} give a
            // range of 0..2 and a start value of 0, and an empty dictionary makes Min() throw
            // InvalidOperationException. BurnIn is a bool, so it gets only a Value.
            var occupancyModeOverrideValues = FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.OccupancyModeOverrideValues;
            ((Parameter<int>)Parameters[ParameterKeys.OccupancyModeOverrideKey]).Min = occupancyModeOverrideValues.Keys.Min();
            ((Parameter<int>)Parameters[ParameterKeys.OccupancyModeOverrideKey]).Max = occupancyModeOverrideValues.Keys.Max();
            ((Parameter<int>)Parameters[ParameterKeys.OccupancyModeOverrideKey]).Value = occupancyModeOverrideValues.Keys.Min();
            ((Parameter<bool>)Parameters[ParameterKeys.BurnInKey]).Value = FeatureActiLume.ViewModelDefaults.ActiLumeWirelessGeneralViewModelDefaults.BurnIn;
        }


        /// <summary>
        /// copy constructor
        /// </summary>
        /// <param name="model"></param>
        protected ActiLumeWirelessGeneralViewModelData(ActiLumeWirelessGeneralViewModelData model)
            : base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            // A new list, so editing the modes of a clone never changes the modes of its source.
            AvailableModes = new List<int>(model.AvailableModes);
            ValidateModelDelegate = ActiLumeWirelessGeneralRules.ApplyWirelessGeneralRules;
            CorrectModelDelegate = ActiLumeWirelessGeneralRules.ValidateWirelessGeneralRules;
            // The dictionary is built before base.Copy(model) runs, so this instance has Parameter
            // objects of its own. This path calls base.Copy directly, so unlike Copy it does not
            // call InvokeViewModelChanged itself.
            InitializeParameterDictionary();
            base.Copy(model);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Copy and the copy constructor replace this with a new list; the main constructor stores
        /// the caller's list.
        /// </summary>
        public List<int> AvailableModes { get; private set; }

        /// <summary>
        /// These are typed views over the dictionary entries. Each getter casts, so the Parameter
        /// type chosen in InitializeParameterDictionary must match: int for all of them except
        /// BurnIn, which is bool.
        /// </summary>
        public Parameter<int> Region
        {
            get { return ((Parameter<int>)(Parameters[ParameterKeys.RegionKey])); }
        }
        public Parameter<int> Mode
        {
            get { return ((Parameter<int>)(Parameters[ParameterKeys.Mode])); }
        }
        public Parameter<int> CalibratedSetpoint
        {
            get { return ((Parameter<int>)(Parameters[ParameterKeys.CalibratedSetpointKey])); }
        }
        public Parameter<int> IrChannel
        {
            get { return ((Parameter<int>)(Parameters[ParameterKeys.IrChannelKey])); }
        }
        public Parameter<bool> BurnIn
        {
            get { return ((Parameter<bool>)(Parameters[ParameterKeys.BurnInKey])); }
        }
        public Parameter<int> SetpointCorrectionFactor
        {
            get { return ((Parameter<int>)(Parameters[ParameterKeys.SetpointCorrectionFactorKey])); }
        }
        public Parameter<int> OccupancyModeOverride
        {
            get { return ((Parameter<int>)(Parameters[ParameterKeys.OccupancyModeOverrideKey])); }
        }
        #endregion

        #region Methods
        public override object Clone()
        {
            // Goes through the copy constructor, so the clone gets a fresh dictionary and its own
            // AvailableModes list.
            return new ActiLumeWirelessGeneralViewModelData(this);
        }

        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable,
            bool compareConfiguration)
        {
            var otherModel = other as ActiLumeWirelessGeneralViewModelData;

            if (otherModel == null) return false;

            // The result starts from the version check, and each enabled comparison is ANDed into
            // it; with both flags false, only FeatureVersion is compared. A null model or one of
            // another type is never equal.
            var equal = FeatureVersion == otherModel.FeatureVersion;

            if (compareEnable)
            {
                equal &= HasEnabled == otherModel.HasEnabled;
            }
            if (compareConfiguration)
            {
                // CalibratedSetpoint and Region are left out, so a device that differs only in
                // those two values still counts as equal.
                equal &= ParametersAreEqualExcept(new List<string> { ParameterKeys.CalibratedSetpointKey, ParameterKeys.RegionKey }, otherModel);
                // Order matters: modes {1, 2} and {2, 1} count as different.
                equal &= this.AvailableModes.SequenceEqual(otherModel.AvailableModes);
            }

            return equal;
        }

        public override void Copy(FeatureViewModel model)
        {
            var m = model as ActiLumeWirelessGeneralViewModelData;
            // A null model or one of another type is rejected with ArgumentException before any
            // state is touched.
            if (m == null) throw new ArgumentException(FeatureGenerics.FeatureGenericStrings.Validator_ViewModelIsNull);

            AvailableModes = new List<int>(m.AvailableModes);

            // AvailableModes is replaced before base.Copy, and the change notification (with true)
            // is sent only after both steps.
            base.Copy(m);
            InvokeViewModelChanged(true);
        }

        /// <summary>
        /// compares the available modes
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override bool ExtendedEquals(FeatureViewModel other)
        {
            var otherModel = other as ActiLumeWirelessGeneralViewModelData;

            if (otherModel == null) return false;
            // Gives the same result as SequenceEqual: counts first, then the elements in order,
            // with the loop stopping at the first mismatch. For example, {1, 2, 3} against {1, 2}
            // fails on the count alone.
            bool equal = AvailableModes.Count == otherModel.AvailableModes.Count;
            if (equal)
            {
                for (int index = 0; equal && index < AvailableModes.Count; ++index)
                {
                    equal &= AvailableModes[index] == otherModel.AvailableModes[index];
                }

                return equal;
            }
            return false;
        }

        /// <summary>
        /// Sealed, so no subclass can change what both constructors call. Each call replaces the
        /// whole dictionary. The units are lux for CalibratedSetpoint and percentage for
        /// SetpointCorrectionFactor; the labels come from resources.
        /// </summary>
        public sealed override void InitializeParameterDictionary()
        {
            Parameters = new Dictionary<string, Parameter>
            {
                {ParameterKeys.RegionKey, new Parameter<int>(ParameterKeys.RegionKey, Strings.ResourceText85)},
                {ParameterKeys.Mode, new Parameter<int>(ParameterKeys.Mode, Strings.ResourceText83)},
                {ParameterKeys.CalibratedSetpointKey, new Parameter<int>(ParameterKeys.CalibratedSetpointKey, Strings.ResourceText81) {Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Lux}},
                {ParameterKeys.IrChannelKey, new Parameter<int>(ParameterKeys.IrChannelKey, Strings.ResourceText82)},
                {ParameterKeys.BurnInKey, new Parameter<bool>(ParameterKeys.BurnInKey, Strings.ResourceText80)},
                {ParameterKeys.SetpointCorrectionFactorKey, new Parameter<int>(ParameterKeys.SetpointCorrectionFactorKey, Strings.ResourceText86) {Unit=FeatureGenerics.FeatureGenericStrings.ViewModel_Percentage }},
                {ParameterKeys.OccupancyModeOverrideKey, new Parameter<int>(ParameterKeys.OccupancyModeOverrideKey, Strings.ResourceText84)},
            };
        }

        /// <summary>
        /// Sets only Value on the seven parameters; Min, Max, AvailableModes and HasEnabled keep
        /// what they had. ViewModelBinder calls this for device nodes.
        /// </summary>
        internal void ApplyDeviceDefaults(IActiLumeWirelessGeneralDeviceSpecificDefaults deviceDefaults)
        {
            Region.Value = deviceDefaults.Region;
            Mode.Value = deviceDefaults.Mode;
            CalibratedSetpoint.Value = deviceDefaults.CalibratedSetpoint;
            IrChannel.Value = deviceDefaults.IrChannel;
            BurnIn.Value = deviceDefaults.BurnIn;
            SetpointCorrectionFactor.Value = deviceDefaults.SetpointCorrectionFactor;
            OccupancyModeOverride.Value = deviceDefaults.OccupancyModeOverride;
        }
        #endregion

        #region Parameter Keys
        /// <summary>
        /// These keys are used both for the Parameters dictionary and for the exclusion list in
        /// EqualsViewModelFromDevice. They must be distinct, because the dictionary initializer
        /// throws ArgumentException on a duplicate key.
        /// </summary>
        private static class ParameterKeys
        {
            public static string RegionKey { get { return "Region"; } }
            public static string Mode { get { return nameof(Mode); } }
            public static string CalibratedSetpointKey { get { return "CalibratedSetpoint"; } }
            public static string IrChannelKey { get { return "IrChannel"; } }
            public static string BurnInKey { get { return "BurnIn"; } }
            public static string SetpointCorrectionFactorKey { get { return "SetpointCorrectionFactor"; } }
            public static string OccupancyModeOverrideKey { get { return "OccupancyModeOverride"; } }
        }
        #endregion
    }
}
