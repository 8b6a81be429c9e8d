using System.Linq;
using FeatureGenerics.Data;
using FeatureGenerics.ModelPropertyChange;
using Utility.Conversion;
using Utility.Property;
using Utility.Property.Tree;
using FeatureGenerics.Model;
using Property.Tree.Formatter;
using Utility.XmlFormatter;
using FeatureGenerics.ViewModel;

namespace FeatureActiLume.ViewModel
{
    /// <summary>
    /// ViewModel class bound to the GUI (XAML),
    /// derived from ActiLumeWiredModeViewModelData
    /// </summary>
    public sealed class ActiLumeWiredModeViewModel : ActiLumeWiredModeViewModelData
    {
        #region PUBLIC INTERFACE
        #region Constructors

        /// <summary>
        /// Constructs a instance of the ViewModel for ActiLume on basis of required parameters
        /// </summary>
        /// <param name="featureId">Device type identifier used in configuration file</param>
        /// <param name="readableName">Displayable device type name used by standard GUI components</param>
        /// <param name="mode">Feature device mode (operation mode for multimode devices) this viewModel belongs to. Use 1 to create single mode devices.</param>
        /// <param name="numberOfModes">Number of modes a device has. If you apply a value greater than 1, please consider to apply mode also.</param>
        public ActiLumeWiredModeViewModel(string featureId, string readableName, int mode, int numberOfModes, bool fullFunctionality, int featureVersion = 1, int? featureIdExtension = null) :
            base(featureId, readableName, mode, numberOfModes, fullFunctionality, featureVersion, featureIdExtension)
        {

            // Mode 1 has no group based linking, mode based linking or fifth group; every other
            // mode number, including 0 or negatives, gets all three.
            HasGroupBasedLinking = mode == 1 ? false : true;
            HasModeBasedLinking = mode == 1 ? false : true;
            HasGroup5 = mode == 1 ? false : true;

            // Subscription happens after the flags are set, so their initial assignment is not
            // reported as a change.
            SubscribeEvents();
        }

        #endregion

        #region copy

        /// <summary>
        /// copy parameters of another instance -
        /// Do not make changes or extend this methode unless you realy need to ! Feature development is made easier and
        /// this base functionality would bound to new versions if you make unnecessariy changes!
        /// </summary>
        /// <param name="model">Model to take parameters from</param>
        public override void Copy(FeatureViewModel model)
        {
            // Event handlers are detached before copying so that the bulk assignment of properties
            // in base.Copy does not fire change handling for each single value.
            UnsubscribeEvents();

            base.Copy(model);

            // One change notification is raised for the whole copy instead, with false passed, and
            // only then are the handlers attached again, so later edits are tracked as before.
            InvokeViewModelChanged(false);
            SubscribeEvents();
        }

        #endregion
        #endregion
    }
}
