// Stand-in for the host framework's view model types: parameters with values, ranges, status and
// change events, and the feature view model that holds them, validates them and runs the
// plug-in's model rules.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace FeatureGenerics.ViewModel
{
    public enum ParameterStatus
    {
        Valid,
        InvalidValue
    }

    public class ParameterChangedEventArgs : EventArgs
    {
        public enum PropertyName
        {
            ParameterValue,
            Parameters,
            PropertyValue,
            Value
        }

        public ParameterChangedEventArgs(PropertyName propertyThatChanged)
        {
            PropertyThatChanged = propertyThatChanged;
        }

        public PropertyName PropertyThatChanged { get; }
    }

    public class SerializedFeatureItemData
    {
        public SerializedFeatureItemData(string name, string value, string unit = null, List<SerializedFeatureItemData> itemValues = null)
        {
            Name = name;
            Value = value;
            Unit = unit;
            ItemValues = itemValues ?? new List<SerializedFeatureItemData>();
        }

        public string Name { get; }
        public string Value { get; }
        public string Unit { get; }
        public List<SerializedFeatureItemData> ItemValues { get; }
    }

    public static class ViewModelUtility
    {
        /// <summary>Invalid when any parameter is invalid; the message is that parameter's.</summary>
        public static ParameterStatus GetCombinedStatus(List<Parameter> parameters, ref string message)
        {
            var invalid = parameters.FirstOrDefault(p => !p.IsValid);
            message = invalid?.StatusMessage;
            return invalid == null ? ParameterStatus.Valid : ParameterStatus.InvalidValue;
        }
    }

    public abstract class Parameter
    {
        protected ParameterStatus _status;
        protected string _message;

        protected Parameter(string name, string readableName)
        {
            Name = name;
            ReadableName = readableName;
        }

        public event EventHandler<ParameterChangedEventArgs> ParameterChanged;

        public string Name { get; }
        public string ReadableName { get; }

        /// <summary>Range bounds; a value parameter converts them to its own type.</summary>
        public object Min { get; set; }
        public object Max { get; set; }

        public ParameterStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string StatusMessage
        {
            get { return _message; }
            set { _message = value; }
        }

        public abstract bool IsValid { get; }
        public abstract void Copy(Parameter other);
        public abstract bool Equals(Parameter other);
        public abstract object Clone();
        public abstract void Clip();
        public abstract void Validate();
        public abstract SerializedFeatureItemData Serialize();

        /// <summary>The parameters a container holds, so that a view model hears their changes.</summary>
        internal virtual IEnumerable<Parameter> Children => Enumerable.Empty<Parameter>();

        protected void InvokeParameterChanged(ParameterChangedEventArgs.PropertyName propertyName)
        {
            ParameterChanged?.Invoke(this, new ParameterChangedEventArgs(propertyName));
        }
    }

    public class Parameter<T> : Parameter
    {
        private T _value;

        public Parameter(string name, string readableName = "")
            : base(name, readableName)
        {
        }

        /// <summary>Setting a new value checks it against the range and raises ParameterChanged.</summary>
        public T Value
        {
            get { return _value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                {
                    return;
                }
                _value = value;
                Validate();
                InvokeParameterChanged(ParameterChangedEventArgs.PropertyName.Value);
            }
        }

        public string Unit { get; set; }

        public override bool IsValid => _status != ParameterStatus.InvalidValue;

        public override void Copy(Parameter other)
        {
            var source = (Parameter<T>)other;
            Min = source.Min;
            Max = source.Max;
            Value = source.Value;
            _status = source._status;
            _message = source._message;
        }

        public override bool Equals(Parameter other)
        {
            return other is Parameter<T> typed && EqualityComparer<T>.Default.Equals(_value, typed._value);
        }

        public override object Clone()
        {
            var clone = new Parameter<T>(Name, ReadableName) { Unit = Unit };
            clone.Copy(this);
            return clone;
        }

        public override void Clip()
        {
            if (Min != null && Comparer<T>.Default.Compare(_value, Bound(Min)) < 0)
            {
                Value = Bound(Min);
            }
            else if (Max != null && Comparer<T>.Default.Compare(_value, Bound(Max)) > 0)
            {
                Value = Bound(Max);
            }
        }

        public override void Validate()
        {
            bool belowMin = Min != null && Comparer<T>.Default.Compare(_value, Bound(Min)) < 0;
            bool aboveMax = Max != null && Comparer<T>.Default.Compare(_value, Bound(Max)) > 0;
            _status = belowMin || aboveMax ? ParameterStatus.InvalidValue : ParameterStatus.Valid;
            _message = belowMin || aboveMax ? $"{Name}: {_value} is outside {Min}..{Max}" : null;
        }

        public override SerializedFeatureItemData Serialize()
        {
            return new SerializedFeatureItemData(ReadableName, Convert.ToString(_value, CultureInfo.InvariantCulture), Unit);
        }

        private static T Bound(object bound)
        {
            return (T)Convert.ChangeType(bound, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    public class ContainerParameter<T> : Parameter where T : Parameter
    {
        public ContainerParameter(string name, string readableName)
            : base(name, readableName)
        {
        }

        public List<T> Parameters { get; } = new List<T>();

        internal override IEnumerable<Parameter> Children => Parameters;

        public override bool IsValid => Parameters.All(p => p.IsValid);

        public override void Copy(Parameter other)
        {
            var source = (ContainerParameter<T>)other;
            for (int i = 0; i < Math.Min(Parameters.Count, source.Parameters.Count); i++)
            {
                Parameters[i].Copy(source.Parameters[i]);
            }
        }

        public override bool Equals(Parameter other)
        {
            return other is ContainerParameter<T> typed
                && typed.Parameters.Count == Parameters.Count
                && Parameters.Zip(typed.Parameters, (a, b) => a.Equals(b)).All(equal => equal);
        }

        public override object Clone()
        {
            var clone = new ContainerParameter<T>(Name, ReadableName);
            clone.Parameters.AddRange(Parameters.Select(p => (T)p.Clone()));
            return clone;
        }

        public override void Clip()
        {
            Parameters.ForEach(p => p.Clip());
            _status = ViewModelUtility.GetCombinedStatus(Parameters.Cast<Parameter>().ToList(), ref _message);
        }

        public override void Validate()
        {
            Parameters.ForEach(p => p.Validate());
            _status = ViewModelUtility.GetCombinedStatus(Parameters.Cast<Parameter>().ToList(), ref _message);
        }

        public override SerializedFeatureItemData Serialize()
        {
            return new SerializedFeatureItemData(ReadableName, "", null, Parameters.Select(p => p.Serialize()).ToList());
        }
    }

    public abstract class FeatureViewModelData
    {
    }

    public abstract class FeatureViewModel : FeatureViewModelData
    {
        protected FeatureViewModel(string featureId, string readableName, int featureVersion, int? featureIdExtension)
        {
            FeatureId = featureId;
            ReadableName = readableName;
            FeatureVersion = featureVersion;
            FeatureIdExtension = featureIdExtension;
        }

        /// <summary>Raised when the model changed; the flag tells whether it now matches the device.</summary>
        public event EventHandler<bool> ViewModelChanged;

        public string FeatureId { get; }
        public string ReadableName { get; }
        public int FeatureVersion { get; }
        public int? FeatureIdExtension { get; }
        public bool HasEnabled { get; protected set; }
        public bool FeatureEnabled { get; private set; }

        public Dictionary<string, Parameter> Parameters { get; protected set; } = new Dictionary<string, Parameter>();

        /// <summary>The plug-in's model rules, run after the parameters' own checks.</summary>
        protected Action<FeatureViewModel> ValidateModelDelegate { get; set; }
        protected Action<FeatureViewModel> CorrectModelDelegate { get; set; }

        public bool IsValid => Parameters.Values.All(p => p.IsValid);

        public void Validate()
        {
            foreach (var parameter in Parameters.Values)
            {
                parameter.Validate();
            }
            ValidateModelDelegate?.Invoke(this);
        }

        public abstract object Clone();
        public abstract bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration);
        public abstract bool ExtendedEquals(FeatureViewModel other);
        public abstract void InitializeParameterDictionary();

        public virtual void Copy(FeatureViewModel model)
        {
            HasEnabled = model.HasEnabled;
            FeatureEnabled = model.FeatureEnabled;
            foreach (var pair in Parameters)
            {
                if (model.Parameters.TryGetValue(pair.Key, out var source))
                {
                    pair.Value.Copy(source);
                }
            }
        }

        protected void InvokeViewModelChanged(bool isSynchronized)
        {
            ViewModelChanged?.Invoke(this, isSynchronized);
        }

        protected bool ParametersAreEqualExcept(List<string> names, FeatureViewModel other)
        {
            return Parameters.Where(pair => !names.Contains(pair.Key))
                .All(pair => other.Parameters.TryGetValue(pair.Key, out var otherParameter) && pair.Value.Equals(otherParameter));
        }

        /// <summary>Every edit of a parameter, or of one inside a container, validates the model.</summary>
        protected void SubscribeEvents()
        {
            foreach (var parameter in AllParameters())
            {
                parameter.ParameterChanged += OnParameterChanged;
            }
        }

        protected void UnsubscribeEvents()
        {
            foreach (var parameter in AllParameters())
            {
                parameter.ParameterChanged -= OnParameterChanged;
            }
        }

        private IEnumerable<Parameter> AllParameters()
        {
            return Parameters.Values.SelectMany(p => p.Children.Prepend(p));
        }

        private void OnParameterChanged(object sender, ParameterChangedEventArgs eventArgs)
        {
            Validate();
            InvokeViewModelChanged(false);
        }
    }
}
