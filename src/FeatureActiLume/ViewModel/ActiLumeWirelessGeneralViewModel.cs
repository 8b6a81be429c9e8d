/*
 * Concrete wireless general view model: it calls SubscribeEvents on construction and keeps that
 * subscription around Copy.
 */
using System.Collections.Generic;
using FeatureGenerics.ViewModel;

namespace FeatureActiLume.ViewModel
{
    public sealed class ActiLumeWirelessGeneralViewModel : ActiLumeWirelessGeneralViewModelData
    {
        public ActiLumeWirelessGeneralViewModel(string featureId, string readableName,
            List<int> availableModes, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, availableModes, featureVersion, featureIdExtension)
        {
            SubscribeEvents();
        }

        /// <summary>
        /// Events are unsubscribed while base.Copy runs so the copy does not fire these handlers;
        /// afterwards they are resubscribed and one ViewModelChanged is raised.
        /// </summary>
        public override void Copy(FeatureViewModel model)
        {
            UnsubscribeEvents();
            base.Copy(model);
            SubscribeEvents();
            InvokeViewModelChanged(false);
        }
    }
}
