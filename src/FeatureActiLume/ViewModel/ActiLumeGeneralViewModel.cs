/*
 * Concrete general view model that keeps its event subscriptions in place through construction and
 * copying.
 */
using FeatureGenerics.ViewModel;

namespace FeatureActiLume.ViewModel
{
	public sealed class ActiLumeGeneralViewModel : ActiLumeGeneralViewModelData
	{
		public ActiLumeGeneralViewModel(string featureId, string readableName,bool fullFunctionality,  int featureVersion = 1, int? featureIdExtension = null)
			: base(featureId, readableName, fullFunctionality, featureVersion, featureIdExtension)
		{
			SubscribeEvents();
		}

		public override void Copy(FeatureViewModel model)
		{
			// Events are detached during the base copy and reattached before a single change
			// notification is raised.
			UnsubscribeEvents();
			base.Copy(model);
			SubscribeEvents();
			base.InvokeViewModelChanged(false);
		}
	}
}
