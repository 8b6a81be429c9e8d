/*
 * Wraps a single integer occupancy-mode parameter in a group parameter that passes validation,
 * clipping, equality, copying and serialization on to every entry of a name-keyed dictionary. Both
 * constructors first register the parameter in that dictionary and then subscribe to its change
 * events, so a change to the mode is raised again as a change of the group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FeatureActiLume.ViewModelDefaults;
using FeatureGenerics.ViewModel;

namespace FeatureActiLume.ViewModel
{
    /// <summary>
    ///     Represents the wireless operating mode parameters for the ActiLume feature.
    /// </summary>
    public class ActiLumeWirelessModeGroupData : Parameter
    {
        /// <summary>
        /// Keyed by parameter name; Equals looks up the other group's entry by the same key, which
        /// works because both constructors add the same key.
        /// </summary>
        private readonly Dictionary<string, Parameter> _parameters = new Dictionary<string, Parameter>();

        private readonly Parameter<int> _occupancyMode = new Parameter<int>(
            "OccupancyMode", 
            Strings.ResourceText91);

        public ActiLumeWirelessModeGroupData() : base("Operating Mode", "")
        {
            AddParameter();
            Dictionary<int, string> occupancyModes = ActiLumeWirelessModeViewModelDefaults.OccupancyModes;

            // Starts at the smallest mode key and bounds the range to the key span; for keys 0, 1
            // and 2, Value and Min become 0 and Max becomes 2. Min and Max throw on an empty key
            // set.
            _occupancyMode.Value = occupancyModes.Keys.Min();
            _occupancyMode.Min = occupancyModes.Keys.Min();
            _occupancyMode.Max = occupancyModes.Keys.Max();

            AttachToAllParameters();
        }

        public ActiLumeWirelessModeGroupData(ActiLumeWirelessModeGroupData data) : base(data.Name, "")
        {
            // Must run before AddParameter so the dictionary holds the clone rather than the
            // instance from the field initializer.
            _occupancyMode = (Parameter<int>) data.OccupancyMode.Clone();

            AddParameter();
            AttachToAllParameters();
        }

        public Parameter<int> OccupancyMode
        {
            get { return _occupancyMode; }
        }

        public override bool IsValid
        {
            get
            {
                bool valid = true;

                foreach (Parameter parameter in _parameters.Values)
                {
                    // Checks every entry rather than stopping at the first failure; the group is
                    // valid only when all entries are.
                    valid &= parameter.IsValid;
                }

                return valid;
            }
        }

        internal Dictionary<string, Parameter> Parameters
        {
            get { return _parameters; }
        }

        public override void Copy(Parameter other)
        {
            ActiLumeWirelessModeGroupData group = (ActiLumeWirelessModeGroupData) other;

            // Unsubscribing while copying keeps the inner Copy from raising its own change event
            // through this group; a single Parameters change is raised afterwards instead. The
            // cast throws if other is a different type.
            DetachToAllParameters();

            _occupancyMode.Copy(group.OccupancyMode);

            AttachToAllParameters();

            InvokeParameterChanged(ParameterChangedEventArgs.PropertyName.Parameters);
        }

        public override bool Equals(Parameter other)
        {
            ActiLumeWirelessModeGroupData otherCast = other as ActiLumeWirelessModeGroupData;

            if (otherCast == null)
            {
                return false;
            }

            bool val = true;
            foreach (KeyValuePair<string, Parameter> pair in _parameters)
            {
                val &= pair.Value.Equals(otherCast.Parameters[pair.Key]);
            }

            return val;
        }

        public override string ToString()
        {
            string val = string.Empty;
            val += string.Format("{0} : {1}" + Environment.NewLine, OccupancyMode.Name, OccupancyMode.Value);
            return val;
        }

        public override object Clone()
        {
            return new ActiLumeWirelessModeGroupData(this);
        }

        public override void Clip()
        {
            foreach (Parameter parameter in _parameters.Values)
            {
                parameter.Clip();
            }

            // Combines the statuses of the clipped entries into the group's own status and
            // message.
            _status = ViewModelUtility.GetCombinedStatus(_parameters.Values.ToList(), ref _message);
        }

        public override void Validate()
        {
            foreach (Parameter parameter in _parameters.Values)
            {
                parameter.Validate();
            }

            _status = ViewModelUtility.GetCombinedStatus(_parameters.Values.ToList(), ref _message);
        }

        public override SerializedFeatureItemData Serialize()
        {
            SerializedFeatureItemData returnData = new SerializedFeatureItemData(ReadableName, "");

            foreach (Parameter val in _parameters.Values)
            {
                // Adds one serialized entry per parameter under the group's readable name.
                returnData.ItemValues.Add(val.Serialize());
            }

            return returnData;
        }

        private void ParameterChanged(object sender, ParameterChangedEventArgs eventArgs)
        {
            // Raises child changes again as the group's own, keeping the name of the changed
            // property.
            InvokeParameterChanged(eventArgs.PropertyThatChanged);
        }

        private void AttachToAllParameters()
        {
            foreach (Parameter parameter in _parameters.Values)
            {
                parameter.ParameterChanged += ParameterChanged;
            }
        }

        private void DetachToAllParameters()
        {
            foreach (Parameter parameter in _parameters.Values)
            {
                parameter.ParameterChanged -= ParameterChanged;
            }
        }

        private void AddParameter()
        {
            _parameters.Add("OccupancyMode", _occupancyMode);
        }
    }
}
