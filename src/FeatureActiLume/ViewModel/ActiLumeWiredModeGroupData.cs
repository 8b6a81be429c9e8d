/*
 * Groups six child settings (occupancy mode, three daylight flags, daylight offset, switch-on
 * level) under one parameter that validates, clips, compares, copies and serializes them as a
 * unit. Each constructor first registers the children in a name-keyed map, and every group-level
 * operation then walks that map. A child's change event is re-raised by the group, so listeners
 * only need to watch the group. Copy detaches these handlers while it copies values, then raises
 * one combined change event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FeatureGenerics.ViewModel;
using FeatureActiLume.ViewModelDefaults;

namespace FeatureActiLume.ViewModel
{
    public class ActiLumeWiredModeGroupData : Parameter
    {
        /// <summary>
        /// Keyed by the same industrial names given to the children, so a key in one instance
        /// always finds the matching child in another instance; Equals relies on this.
        /// </summary>
        private readonly Dictionary<string, Parameter> _parameters = new Dictionary<string, Parameter>();
        private readonly Parameter<int> _occupancyMode = new Parameter<int>("_modePar_OccupancyMode", Strings.ResourceText71);
        private readonly Parameter<bool> _daylightOverride = new Parameter<bool>("_modePar_DayLightOverride", Strings.ResourceText57);
        private readonly Parameter<bool> _daylightSwitching = new Parameter<bool>("_modePar_DayLightSwitching", Strings.ResourceText60);
        private readonly Parameter<bool> _daylightRegulation = new Parameter<bool>("_modePar_DayLightRegulation", Strings.ResourceText59);
        /// <summary>
        /// Offset and switch-on level are shown as percentages; their ranges are set in the
        /// constructor.
        /// </summary>
        private readonly Parameter<int> _daylightOffset = new Parameter<int>("_modePar_DayLightOffset", Strings.ResourceText56) { Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Percentage };
        private readonly Parameter<int> _switchOnLevel = new Parameter<int>("_modePar_SwitchOnLevel", Strings.ResourceText77) { Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Percentage };

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiLumeWiredModeGroupData"/> class.
        /// </summary>
        /// <param name="name"> Name of the viewmodel (Industrial name)</param>
        /// <param name="readableName"> Readable name to show in UI</param>
        public ActiLumeWiredModeGroupData(string name, string readableName="")
            : base(name, readableName)
        {
            var occupancyModes = ActiLumeWiredModeViewModelDefaults.OccupancyModes;
            var daylightRegulationOffsets = ActiLumeWiredModeViewModelDefaults.DaylightRegulationOffsets;

            // Filled before the ranges are set and before subscribing, because SubscribeEvents
            // only reaches children already in the map.
            InitParameters();

            // The range comes from the keys of the defaults table; with keys 0, 1 and 2, Min is 0
            // and Max is 2. Min() and Max() throw on an empty table.
            _occupancyMode.Min = occupancyModes.Keys.Min();
            _occupancyMode.Max = occupancyModes.Keys.Max();

            _daylightOffset.Min = daylightRegulationOffsets.Keys.Min();
            _daylightOffset.Max = daylightRegulationOffsets.Keys.Max();

            _switchOnLevel.Min = ActiLumeWiredModeViewModelDefaults.MinSwitchOnLevel;
            _switchOnLevel.Max = ActiLumeWiredModeViewModelDefaults.MaxSwitchOnLevel;

            // Subscribing last means the range setup above raises no group-level change events.
            SubscribeEvents();
        }
        #region Copy_Constructor
		/// <summary>
		/// Deep copy: each child is cloned rather than shared, so later edits to one group do not
		/// reach the other. The readable name is passed as empty, not taken from the source.
		/// </summary>
		public ActiLumeWiredModeGroupData(ActiLumeWiredModeGroupData data)
            : base(data.Name, "")
        {
			_occupancyMode = (Parameter<int>)data.OccupancyMode.Clone();
			_daylightOverride = (Parameter<bool>)data.DaylightOverride.Clone();
			_daylightSwitching = (Parameter<bool>)data.DaylightSwitching.Clone();
			_daylightRegulation = (Parameter<bool>)data.DaylightRegulation.Clone();
			_daylightOffset = (Parameter<int>)data.DaylightOffset.Clone();
			_switchOnLevel = (Parameter<int>)data.SwitchOnLevel.Clone();
            // The cloned children replace the field initializers, so they must be in place before
            // the map is built and events are wired.
            InitParameters();
            SubscribeEvents();
        }
        #endregion
        #region Properties
        public Parameter<int> OccupancyMode
        {
            get { return _occupancyMode; }
        }

        public Parameter<bool> DaylightOverride
        {
            get { return _daylightOverride; }
        }

        public Parameter<bool> DaylightSwitching
        {
            get { return _daylightSwitching; }
        }

        public Parameter<bool> DaylightRegulation
        {
            get { return _daylightRegulation; }
        }

        public Parameter<int> DaylightOffset
        {
            get { return _daylightOffset; }
        }

        public Parameter<int> SwitchOnLevel
        {
            get { return _switchOnLevel; }
        }

        /// <summary>
        /// Uses &amp;= rather than &amp;&amp;, so every child's IsValid is evaluated even after one
        /// fails. An empty map would give true.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                bool isValid = true;
                foreach (var parameter in _parameters.Values)
                {
                    isValid &= parameter.IsValid;
                }

                return isValid;
            }
        }

        internal Dictionary<string, Parameter> ParameterMap
        {
            get { return _parameters; }
        }

        #endregion
        #region Methods
        #region State_Synchronisation
        /// <summary>
        /// Throws InvalidCastException if other is not a wired mode group.
        /// </summary>
        public override void Copy(Parameter other)
        {
            var otherData = (ActiLumeWiredModeGroupData)other;

            // Detached so the six child copies do not each raise a group event; one PropertyValue
            // event is raised after all values are in place.
            UnsubscribeEvents();

            _occupancyMode.Copy(otherData.OccupancyMode);
            _daylightOverride.Copy(otherData.DaylightOverride);
            _daylightSwitching.Copy(otherData.DaylightSwitching);
            _daylightRegulation.Copy(otherData.DaylightRegulation);
            _daylightOffset.Copy(otherData.DaylightOffset);
            _switchOnLevel.Copy(otherData.SwitchOnLevel);

            SubscribeEvents();

            InvokeParameterChanged(FeatureGenerics.ViewModel.ParameterChangedEventArgs.PropertyName.PropertyValue);
        }

        public override bool Equals(Parameter other)
        {
            var otherWiredMode = other as ActiLumeWiredModeGroupData;

            // Any other parameter type, or null, compares as unequal.
            if (otherWiredMode is null)
            {
                return false;
            }

            var isEqual = true;

            foreach (var parameter in _parameters)
            {
                // Looks up by key in the other map, so two groups are equal only when all six
                // children are equal pairwise.
                isEqual &= parameter.Value.Equals(otherWiredMode.ParameterMap[parameter.Key]);
            }

            return isEqual;
        }

        public override string ToString()
        {
            // Produces six "Name=Value" lines, each ending in a newline.
            var output = String.Empty;
            output += $"{OccupancyMode.Name}={OccupancyMode.Value}{Environment.NewLine}";
            output += $"{DaylightOverride.Name}={DaylightOverride.Value}{Environment.NewLine}";
            output += $"{DaylightSwitching.Name}={DaylightSwitching.Value}{Environment.NewLine}";
            output += $"{DaylightRegulation.Name}={DaylightRegulation.Value}{Environment.NewLine}";
            output += $"{DaylightOffset.Name}={DaylightOffset.Value}{Environment.NewLine}";
            output += $"{SwitchOnLevel.Name}={SwitchOnLevel.Value}{Environment.NewLine}";
            return output;
        }
        #endregion
        #region Methods
        public override object Clone()
        {
            // Goes through the copy constructor, so the clone gets its own children and event
            // wiring.
            return new ActiLumeWiredModeGroupData(this);
        }

        public override void Clip()
        {
            foreach (var parameter in _parameters.Values)
            {
                parameter.Clip();
            }

            // After clipping, the children's statuses are merged into the group's _status, and the
            // merged message goes into _message.
            _status = ViewModelUtility.GetCombinedStatus(_parameters.Values.ToList(), ref _message);
        }

        public override void Validate()
        {
            foreach (var parameter in _parameters.Values)
            {
                parameter.Validate();
            }

            // Same merge as Clip, applied after each child has validated itself.
            _status = ViewModelUtility.GetCombinedStatus(_parameters.Values.ToList(), ref _message);
        }
        #endregion
        #region Serialization
        public override SerializedFeatureItemData Serialize()
        {
            // One entry per child, in the order the map enumerates them.
            var serializedItemData = new SerializedFeatureItemData(ReadableName, "", "");
            foreach (var parameter in _parameters.Values)
            {
                serializedItemData.ItemValues.Add(parameter.Serialize());
            }
            return serializedItemData;
        }
        #endregion
        #region Utility
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so this may run only once per instance; each
        /// constructor calls it exactly once.
        /// </summary>
        private void InitParameters()
        {
            _parameters.Add("_modePar_OccupancyMode", _occupancyMode);
            _parameters.Add("_modePar_DayLightOffset", _daylightOffset);
            _parameters.Add("_modePar_DayLightOverride", _daylightOverride);
            _parameters.Add("_modePar_DayLightSwitching", _daylightSwitching);
            _parameters.Add("_modePar_DayLightRegulation", _daylightRegulation);
            _parameters.Add("_modePar_SwitchOnLevel", _switchOnLevel);
        }

        private void OnParameterChanged(object sender, ParameterChangedEventArgs eventArgs)
        {
            // Forwards the child's property name unchanged, so group listeners can tell a value
            // change from other kinds of change.
            InvokeParameterChanged(eventArgs.PropertyThatChanged);
        }

        private void SubscribeEvents()
        {
            foreach (var parameter in _parameters.Values)
            {
                parameter.ParameterChanged += OnParameterChanged;
            }
        }

        private void UnsubscribeEvents()
        {
            foreach (var parameter in _parameters.Values)
            {
                parameter.ParameterChanged -= OnParameterChanged;
            }
        }
        #endregion
        #endregion
    }
}
