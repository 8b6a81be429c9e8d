/*
 * Holds one scene group's settings as three child parameters: a dim level in percent, a daylight
 * enable flag and a daylight override flag. Each constructor first registers the children in a
 * name-keyed dictionary and then subscribes to their change events, so a change in any child is
 * raised again as this group's own change. Equality, clipping, validation and serialization all
 * walk that dictionary. Clone builds the copy from cloned children. Copy detaches the child events
 * while it copies values, then raises a single Value change at the end.
 */
using FeatureActiLume.ViewModelDefaults;
using FeatureGenerics;
using FeatureGenerics.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FeatureActiLume.ViewModel
{
    /// <summary>
    /// Contains logic for the scene group data.
    /// </summary>
    public class ActiLumeSceneGroupData : Parameter
    {
        #region Fields
		
        /// <summary>
        /// The name comes from nameof, so the dictionary key is the literal field name "_dimLevel".
        /// The Min and Max range is set in the public constructor from the scene defaults.
        /// </summary>
        private readonly Parameter<int> _dimLevel = new Parameter<int>(nameof(_dimLevel), Strings.ResourceText36) { Unit = FeatureGenerics.FeatureGenericStrings.ViewModel_Percentage };
        private readonly Parameter<bool> _enableDaylight = new Parameter<bool>(nameof(_enableDaylight), Strings.ResourceText35);
        private readonly Parameter<bool> _overrideDaylight = new Parameter<bool>(nameof(_overrideDaylight), Strings.ResourceText37);
        /// <summary>
        /// The children are keyed by their Name. Every instance registers the same three names, so
        /// Equals can look up the other group's child by this group's key.
        /// </summary>
        private readonly Dictionary<string, Parameter> _parameters = new Dictionary<string, Parameter>();

        #endregion

        /// <constructors>
        /// Includes constructors for the scene group data. Here the parameters are initialized and parameter events are created.
        /// </constructors>
        #region ActiLumeSceneGroupData Constructors
		
        public ActiLumeSceneGroupData() : base("GroupData", "")
        {
            // Set limit for Dim Level parameter.
            _dimLevel.Min = ActiLumeSceneViewModelDefaults.MinDimLevel;
            _dimLevel.Max = ActiLumeSceneViewModelDefaults.MaxDimLevel;

            //Enable Daylight hours parameter.
            _enableDaylight.Min = false;
            _enableDaylight.Max = true;

            //Override Daylight hours parameter.
            _overrideDaylight.Min = false;
            _overrideDaylight.Max = true;

            // Add the parameters to the internal parameters dictionary.
            InitializeParameterDictionary();

            // Subscribe to parameter changed event.
            SubscribeToParametersEvents();
        }

        /// <summary>
        /// The field initializers still run first. The assignments below replace those fresh
        /// parameters with clones, so editing the clone never changes the source group's
        /// parameters. The dictionary and the event handlers belong to each instance, so they are
        /// built again here.
        /// </summary>
        private ActiLumeSceneGroupData(ActiLumeSceneGroupData data)
            : base(data.Name, "")
        {
            // Copy the parameters from the data
            _dimLevel = (Parameter<int>)data.DimLevel.Clone();
            _enableDaylight = (Parameter<bool>)data.EnableDaylight.Clone();
            _overrideDaylight = (Parameter<bool>)data.OverrideDaylight.Clone();
            
            // Add the parameters to the internal parameters dictionary.
            InitializeParameterDictionary();

            // Subscribe to parameter changed event.
            SubscribeToParametersEvents();
        }

        #endregion ActiLumeSceneGroupData Constructors

        #region Properties

        /// <properties>
        /// Includes properties for the scene group data.
        /// </properties>
        #region Properties
		
        public Parameter<int> DimLevel
        {
            get { return _dimLevel; }
        }

        public Parameter<bool> EnableDaylight
        {
            get { return _enableDaylight; }
        }

        public Parameter<bool> OverrideDaylight
        {
            get { return _overrideDaylight; }
        }
		
        /// <summary>
        /// The group is valid only when all three children are valid. One invalid child makes the
        /// whole group invalid.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (_dimLevel.IsValid && _enableDaylight.IsValid && _overrideDaylight.IsValid)
                    return true;
                return false;
            }
        }

        #endregion Properties

        #endregion

        #region Methods

        /// <methods>
        /// Includes methods for the scene group data. This is where the parameters are validated.
        /// </methods>
        #region Methods 
        public override void Copy(Parameter other)
        {
            // The cast throws InvalidCastException when other is a different Parameter type.
            var sceneGroupData = (ActiLumeSceneGroupData)other;

            // With the handlers detached, any change event a child raises while its value is
            // copied is not forwarded. The one change raised after resubscribing stands in for all
            // three.
            UnsubscribeToParametersEvents();

            // Copy the Dim level parameter.
            _dimLevel.Copy(sceneGroupData.DimLevel);

            // Copy the enable Daylight hours parameter.
            _enableDaylight.Copy(sceneGroupData.EnableDaylight);

            // Copy the override Daylight hours parameter.
            _overrideDaylight.Copy(sceneGroupData.OverrideDaylight);

            SubscribeToParametersEvents();

            base.InvokeParameterChanged(ParameterChangedEventArgs.PropertyName.Value);
        }

        public override bool Equals(Parameter other)
        {
            // A null or differently typed argument returns false before any child is compared.
            if (!(other is ActiLumeSceneGroupData otherToBeCompared))
                return false;

            var isSame = true;
            foreach (var parameter in _parameters)
            {
                // The &= keeps comparing the remaining children after a mismatch. The result is
                // true only when all three match.
                isSame &= parameter.Value.Equals(otherToBeCompared._parameters[parameter.Key]);
            }
            return isSame;
        }

        public override string ToString()
        {
            var toString = string.Empty;
            // Each line is the child's name, then the shared separator, then the current value,
            // then a newline. For example, a dim level of 80 gives "_dimLevel", the separator and
            // "80".
            toString += string.Format(DimLevel.Name + FeatureGenericStrings.ToString_SplitBetweenTitleAndValue + DimLevel.Value + Environment.NewLine);
            toString += string.Format(EnableDaylight.Name + FeatureGenericStrings.ToString_SplitBetweenTitleAndValue + EnableDaylight.Value + Environment.NewLine);
            toString += string.Format(OverrideDaylight.Name + FeatureGenericStrings.ToString_SplitBetweenTitleAndValue + OverrideDaylight.Value + Environment.NewLine);

            return toString;
        }

        public override object Clone()
        {
            return new ActiLumeSceneGroupData(this);
        }

        public override void Clip()
        {
            foreach (var parameter in _parameters.Values)
            {
                parameter.Clip();
            }
            // After each child clamps itself, the children's statuses are combined into this
            // group's status and message.
            _status = ViewModelUtility.GetCombinedStatus(_parameters.Values.ToList(), ref _message);
        }

        public override void Validate()
        {
            foreach (var parameter in _parameters.Values)
            {
                parameter.Validate();
            }
            // Same combining step as in Clip, but the children are only validated here, not
            // changed.
            _status = ViewModelUtility.GetCombinedStatus(_parameters.Values.ToList(), ref _message);
        }

        public override SerializedFeatureItemData Serialize()
        {
            // The entry is named after this group's ReadableName. It holds one serialized item per
            // child parameter.
            var data = new SerializedFeatureItemData(ReadableName, "");
            foreach (var parameter in _parameters.Values)
            {
                data.ItemValues.Add(parameter.Serialize());
            }
            return data;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key. Each constructor calls this exactly once on a
        /// new instance, so the three distinct names never collide.
        /// </summary>
        private void InitializeParameterDictionary()
        {
            _parameters.Add(_dimLevel.Name, _dimLevel);
            _parameters.Add(_enableDaylight.Name, _enableDaylight);
            _parameters.Add(_overrideDaylight.Name, _overrideDaylight);
        }

        #region Event methods

        /// <summary>
        /// The group re-raises the child's changed property name as its own change, so listeners on
        /// the group see edits made to any child.
        /// </summary>
        private void SceneChanged(object sender, ParameterChangedEventArgs eventArgs)
        {
            base.InvokeParameterChanged(eventArgs.PropertyThatChanged);
        }

        #endregion

        #endregion Methods

        #endregion

        /// <summary>
        /// This exposes the live dictionary, not a copy. Callers can reach and change the same
        /// parameter objects the group uses.
        /// </summary>
        internal Dictionary<string, Parameter> Parameters => _parameters;

        /// <event methods>
        /// Includes methods for attaching and detaching the event handling.
        /// </event methods>
        #region Event methods

        private void SubscribeToParametersEvents()
        {
            foreach (var parameter in _parameters.Values)
            {
                // Each constructor subscribes once. Copy detaches and reattaches in pairs, so the
                // handler is never attached twice.
                parameter.ParameterChanged += this.SceneChanged;
            }
        }

        private void UnsubscribeToParametersEvents()
        {
            foreach (var parameter in _parameters.Values)
            {
                parameter.ParameterChanged -= this.SceneChanged;
            }
        }

        #endregion

    }
}
