/*
 * Combines six occupancy and daylight parameters into one composite parameter that validates,
 * clips, compares, copies, serializes and reports changes as a unit. Each child is registered in a
 * dictionary keyed by its tag, and the aggregate operations walk that dictionary. Both
 * constructors fill the dictionary before attaching change handlers, because the handlers are
 * attached by walking it. Each child's ParameterChanged event is then raised again as the group's
 * own. Copy detaches the handlers while it copies the child values, then reattaches them and
 * raises one value-change notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FeatureGenerics;
using FeatureGenerics.ViewModel;
using FeatureActiLume.ViewModelDefaults;

namespace FeatureActiLume.ViewModel
{
    public class ActiLumeModeGroupData : Parameter
    {
        public Parameter<int> OccupancyMode { get; } = new Parameter<int>(Tags.OccupancyMode);
        public Parameter<int> DaylightOffset { get; } = new Parameter<int>(Tags.DaylightOffset) { Unit = FeatureGenericStrings.ViewModel_Percentage };
        public Parameter<bool> DaylightOverride { get; } = new Parameter<bool>(Tags.DaylightOverride);
        public Parameter<bool> DaylightSwitching { get; } = new Parameter<bool>(Tags.DaylightSwitching);
        public Parameter<bool> DaylightRegulation { get; } = new Parameter<bool>(Tags.DaylightRegulation);
        public Parameter<bool> ActivateDaylightRegulation { get; } = new Parameter<bool>(Tags.ActivateDaylightRegulation);

        /// <summary>
        /// Every aggregate member (IsValid, Equals, Clip, Validate, Serialize, and the handler
        /// setup) iterates this registry, so a parameter that Setup does not add is left out of all
        /// of them.
        /// </summary>
        private readonly Dictionary<string, Parameter> _parameters = new Dictionary<string, Parameter>();

        public ActiLumeModeGroupData(string valueName, string readableValueName = "") : base(valueName, readableValueName)
        {
            Setup();

            // The bounds are the smallest and largest keys of the default tables; for example,
            // keys 0, 1 and 2 give Min 0 and Max 2. If a table were empty, LINQ's Min would throw
            // InvalidOperationException.
            var occupancyMode = ActiLumeModeViewModelDefaults.OccupancyModes;
            var daylightOffsets = ActiLumeModeViewModelDefaults.DaylightRegulationOffsets;

            OccupancyMode.Min = occupancyMode.Keys.Min();
            OccupancyMode.Max = occupancyMode.Keys.Max();
            DaylightOffset.Min = daylightOffsets.Keys.Min();
            DaylightOffset.Max = daylightOffsets.Keys.Max();

            SetupValueChangedHandlers();
        }

        /// <summary>
        /// The property initializers run first, and these assignments then replace each child with
        /// the result of its Clone. This path does not set Min or Max itself.
        /// </summary>
        public ActiLumeModeGroupData(ActiLumeModeGroupData data) : base(data.Name, "")
        {
            OccupancyMode = (Parameter<int>) data.OccupancyMode.Clone();
            DaylightOverride = (Parameter<bool>) data.DaylightOverride.Clone();
            DaylightOffset = (Parameter<int>) data.DaylightOffset.Clone();
            DaylightRegulation = (Parameter<bool>) data.DaylightRegulation.Clone();
            DaylightSwitching = (Parameter<bool>) data.DaylightSwitching.Clone();
            ActivateDaylightRegulation = (Parameter<bool>) data.ActivateDaylightRegulation.Clone();
            Setup();
            SetupValueChangedHandlers();
        }

        /// <summary>
        /// Setup must run only once per instance, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        private void Setup()
        {
            _parameters.Add(Tags.OccupancyMode, OccupancyMode);
            _parameters.Add(Tags.DaylightOffset, DaylightOffset);
            _parameters.Add(Tags.DaylightOverride, DaylightOverride);
            _parameters.Add(Tags.DaylightSwitching, DaylightSwitching);
            _parameters.Add(Tags.DaylightRegulation, DaylightRegulation);
            _parameters.Add(Tags.ActivateDaylightRegulation, ActivateDaylightRegulation);
        }

        public override bool IsValid
        {
            get
            {
                // The group is valid only if every registered parameter is valid. Using &= checks
                // all of them rather than stopping at the first failure.
                bool isValid = true;
                foreach (var parameter in _parameters.Values)
                {
                    isValid &= parameter.IsValid;
                }

                return isValid;
            }
        }

        /// <summary>
        /// This returns the live registry, not a copy, so changes made by callers affect this
        /// group.
        /// </summary>
        internal Dictionary<string, Parameter> Parameters => _parameters;

        #region Private/  Internal methods
        public override void Copy(Parameter other)
        {
            // The cast is unchecked, so an argument that is not a group throws
            // InvalidCastException.
            var otherData = (ActiLumeModeGroupData) other;

            // Detaching first stops each child's Copy from being relayed as a separate group
            // change. The single InvokeParameterChanged below replaces all six.
            RemoveValueChangeHandlers();

            OccupancyMode.Copy(otherData.OccupancyMode);
            DaylightSwitching.Copy(otherData.DaylightSwitching);
            DaylightOverride.Copy(otherData.DaylightOverride);
            ActivateDaylightRegulation.Copy(otherData.ActivateDaylightRegulation);
            DaylightRegulation.Copy(otherData.DaylightRegulation);
            DaylightOffset.Copy(otherData.DaylightOffset);

            SetupValueChangedHandlers();

            InvokeParameterChanged(ParameterChangedEventArgs.PropertyName.ParameterValue);
        }

        /// <summary>
        /// Two groups are equal when every tag's parameter equals the other group's parameter under
        /// the same tag. A null or non-group argument gives false. Lookup by key works because both
        /// groups register the same tags in Setup.
        /// </summary>
        public override bool Equals(Parameter other)
        {
            if (!(other is ActiLumeModeGroupData otherData))
                return false;

            var isEqual = true;
            foreach (var pair in _parameters)
            {
                isEqual &= pair.Value.Equals(otherData._parameters[pair.Key]);
            }
            return isEqual;
        }

        public override string ToString()
        {
            // This builds one "Name=Value" line per parameter in a fixed order, each line ending
            // with a newline.
            var parameterDetails = string.Empty;
            parameterDetails += string.Format(OccupancyMode.Name + "=" + OccupancyMode.Value + Environment.NewLine);
            parameterDetails += string.Format(DaylightOffset.Name + "=" + DaylightOffset.Value + Environment.NewLine);
            parameterDetails += string.Format(DaylightOverride.Name + "=" + DaylightOverride.Value + Environment.NewLine);
            parameterDetails += string.Format(DaylightSwitching.Name + "=" + DaylightSwitching.Value + Environment.NewLine);
            parameterDetails += string.Format(DaylightRegulation.Name + "=" + DaylightRegulation.Value + Environment.NewLine);
            parameterDetails += string.Format(ActivateDaylightRegulation.Name + "=" + ActivateDaylightRegulation.Value + Environment.NewLine);

            return parameterDetails;
        }

        public override object Clone()
        {
            // Cloning goes through the copy constructor, so the clone gets its own registry and
            // its own handlers.
            return new ActiLumeModeGroupData(this);
        }

        /// <summary>
        /// Each child is clipped, then the group's _status and _message are recomputed from the
        /// children's combined status.
        /// </summary>
        public override void Clip()
        {
            foreach (var parameter in _parameters.Values)
            {
                parameter.Clip();
            }

            _status = ViewModelUtility.GetCombinedStatus(_parameters.Values.ToList(), ref _message);
        }

        /// <summary>
        /// This mirrors Clip: each child validates itself, then the combined status and message are
        /// refreshed from the children.
        /// </summary>
        public override void Validate()
        {
            foreach (var parameter in _parameters.Values)
            {
                parameter.Validate();
            }

            _status = ViewModelUtility.GetCombinedStatus(_parameters.Values.ToList(), ref _message);
        }

        public override SerializedFeatureItemData Serialize()
        {
            // The item is labelled by ReadableName and holds one entry per parameter, in
            // dictionary enumeration order.
            var serializedFeatureItemData = new SerializedFeatureItemData(ReadableName, string.Empty, string.Empty);

            foreach (var parameter in _parameters.Values)
            {
                serializedFeatureItemData.ItemValues.Add(parameter.Serialize());
            }

            return serializedFeatureItemData;
        }

        private void OnValueChangedHandler(object sender, ParameterChangedEventArgs eventArgs)
        {
            // The child's PropertyThatChanged is passed on unchanged, so listeners see the same
            // kind of change at group level.
            InvokeParameterChanged(eventArgs.PropertyThatChanged);
        }

        /// <summary>
        /// Each call adds one more subscription per child, so calls must be paired with
        /// RemoveValueChangeHandlers, as in Copy, or changes would be relayed more than once.
        /// </summary>
        private void SetupValueChangedHandlers()
        {
            foreach (var parameter in _parameters.Values)
            {
                parameter.ParameterChanged += OnValueChangedHandler;
            }
        }

        private void RemoveValueChangeHandlers()
        {
            foreach (var parameter in _parameters.Values)
            {
                parameter.ParameterChanged -= OnValueChangedHandler;
            }
        }

        #endregion

        /// <summary>
        /// The keys of the group's six parameters, which are also their names.
        /// </summary>
        private static class Tags
        {
            public static string OccupancyMode => nameof(OccupancyMode);
            public static string DaylightOffset => nameof(DaylightOffset);
            public static string DaylightOverride => nameof(DaylightOverride);
            public static string DaylightSwitching => nameof(DaylightSwitching);
            public static string DaylightRegulation => nameof(DaylightRegulation);
            public static string ActivateDaylightRegulation => nameof(ActivateDaylightRegulation);
        }
    }
}
