/*
 * Holds a dim behavior and a dim level as one composite parameter for a wired scene group. Both
 * children are registered in a name-keyed dictionary, and validity, equality, clipping, validation
 * and serialization all walk that dictionary. Change events from the children are re-raised as
 * this group's own ParameterChanged. Copy detaches those handlers while it copies both values and
 * then raises a single Value change. Each constructor must fill the dictionary before subscribing,
 * because subscription iterates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FeatureActiLume.ViewModelDefaults;
using FeatureGenerics;
using FeatureGenerics.ViewModel;
using FeatureGenerics.ViewModel.Resources;

namespace FeatureActiLume.ViewModel
{
    public class ActiLumeWiredSceneGroupData : Parameter
    {
        /// <summary>
        /// Keyed by the children's name strings. InitializeParameters uses Add, so running it twice
        /// on one instance would throw on the duplicate key.
        /// </summary>
        private readonly Dictionary<string, Parameter> _parameters = new Dictionary<string, Parameter>();

        private readonly Parameter<int> _dimBehavior =
            new Parameter<int>(
                FeatureActiLume.Strings.DimBehavior,
                FeatureActiLume.Strings.ResourceText78);

        private readonly Parameter<int> _dimLevel =
            new Parameter<int>(
                FeatureActiLume.Strings.DimLevel,
                FeatureActiLume.Strings.ResourceText79)
            {
                Unit = FeatureGenericStrings.ViewModel_Percentage
            };

        public ActiLumeWiredSceneGroupData()
            : base(FeatureActiLume.Strings.ColorMood, string.Empty)
        {
            InitializeParameters();

            // The allowed behavior range spans the smallest to the largest key of the DimBehaviors
            // table, for example keys 0..3 give Min 0 and Max 3; LINQ Min and Max throw on an
            // empty key set.
            _dimBehavior.Min = ActiLumeWiredSceneViewModelDefaults.DimBehaviors.Keys.Min();
            _dimBehavior.Max = ActiLumeWiredSceneViewModelDefaults.DimBehaviors.Keys.Max();
            
            _dimLevel.Min = ActiLumeWiredSceneViewModelDefaults.MinDimLevel;
            _dimLevel.Max = ActiLumeWiredSceneViewModelDefaults.MaxDimLevel;

            SubscribeToEvents();
        }

        /// <summary>
        /// Used by Clone. It clones both children instead of sharing them, then registers and
        /// subscribes to the clones, so changes to the source's children do not reach the copy.
        /// </summary>
        private ActiLumeWiredSceneGroupData(ActiLumeWiredSceneGroupData data)
            :base(data.Name, "")
        {
            _dimBehavior = (Parameter<int>) data.DimBehavior.Clone();
            _dimLevel = (Parameter<int>) data.DimLevel.Clone();

            InitializeParameters();
            SubscribeToEvents();
        }

        public Parameter<int> DimBehavior => _dimBehavior;

        public Parameter<int> DimLevel => _dimLevel;

        public override bool IsValid
        {
            get
            {
                // Every child is visited with no early exit, and the result is true only when all
                // children are valid.
                var isValid = true;
                foreach (var parameter in _parameters.Values)
                    isValid &= parameter.IsValid;
                return isValid;
            }
        }


        internal Dictionary<string, Parameter> ChildParameters => _parameters;

        public override void Copy(Parameter other)
        {
            // Throws InvalidCastException when other is not a group of this type.
            var otherGroup = (ActiLumeWiredSceneGroupData) other;
            // Handlers are detached first, so any change events raised by the two child copies are
            // not forwarded; one Value notification is raised after both children are copied.
            UnsubscribeFromEvents();
            _dimBehavior.Copy(otherGroup.DimBehavior);
            _dimLevel.Copy(otherGroup.DimLevel);

            SubscribeToEvents();
            InvokeParameterChanged(ParameterChangedEventArgs.PropertyName.Value);
        }

        public override bool Equals(Parameter other)
        {
            if (!(other is ActiLumeWiredSceneGroupData otherGroup))
                return false;

            var isEqual = true;

            // Both instances register the same two keys, so the other group's child is found by
            // the same key and compared one to one; the result is false if any pair differs.
            foreach (var parameter in _parameters)
                isEqual &= parameter.Value.Equals(otherGroup.ChildParameters[parameter.Key]);

            return isEqual;
        }

        public override string ToString()
        {
            var lines = string.Empty;
            // Dim level is written before dim behavior, each as "name: value" followed by a
            // newline.
            lines += DimLevel.Name + ": " + DimLevel.Value + Environment.NewLine;
            lines += DimBehavior.Name + ": " + DimBehavior.Value + Environment.NewLine;
            return lines;
        }

        public override object Clone()
        {
            return new ActiLumeWiredSceneGroupData(this);
        }

        public override void Clip()
        {
            foreach (var parameter in _parameters.Values)
            {
                parameter.Clip();
            }

            // After each child is clipped, this group's status and message are rebuilt from the
            // combined child statuses; _message is passed by ref so the utility can set it.
            _status = ViewModelUtility.GetCombinedStatus(_parameters.Values.ToList(), ref _message);
        }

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
            // Only ReadableName identifies the item; each child's serialized form is appended in
            // dictionary enumeration order.
            var serializedFeatureItemData = new SerializedFeatureItemData(ReadableName, "",
                "", null);

            foreach (var parameter in _parameters.Values)
                serializedFeatureItemData.ItemValues.Add(parameter.Serialize());

            return serializedFeatureItemData;
        }

        private void InitializeParameters()
        {
            _parameters.Add(FeatureActiLume.Strings.DimBehavior, _dimBehavior);
            _parameters.Add(FeatureActiLume.Strings.DimLevel, _dimLevel);
        }

        /// <summary>
        /// Matches the event handler signature and re-raises the child's PropertyThatChanged on
        /// this group, so listeners see group-level changes.
        /// </summary>
        private void InvokeParameterChanged(object sender, ParameterChangedEventArgs eventArgs)
        {
            InvokeParameterChanged(eventArgs.PropertyThatChanged);
        }

        private void SubscribeToEvents()
        {
            foreach (var parameter in _parameters.Values)
            {
                parameter.ParameterChanged += InvokeParameterChanged;
            }
        }

        private void UnsubscribeFromEvents()
        {
            foreach (var parameter in _parameters.Values)
            {
                parameter.ParameterChanged -= InvokeParameterChanged;
            }
        }
    }
}
