/*
 * Validates the mode of a wireless general view model against its list of available modes,
 * flagging it invalid with a warning when the mode is absent.
 */
using System;
using System.Linq;
using FeatureActiLume;
using FeatureActiLume.ViewModel;
using FeatureGenerics.ViewModel;

internal static class ActiLumeWirelessGeneralRules
{
	internal static void ApplyWirelessGeneralRules(FeatureViewModel viewModel)
	{
		ActiLumeWirelessGeneralViewModelData typedViewModel = viewModel as ActiLumeWirelessGeneralViewModelData;
		if (typedViewModel == null)
		{
			throw new ArgumentException(string.Format(
				FeatureGenerics.FeatureGenericStrings.Validator_IncorrectModelProvided,
				typeof(ActiLumeWirelessGeneralViewModelData).Name));
		}

		// An empty mode list skips the check, so any mode is accepted when no options are known.
		if(typedViewModel.AvailableModes.Any()){
			if (typedViewModel.AvailableModes.Contains(typedViewModel.Mode.Value) == false)
			{
				typedViewModel.Mode.Status = ParameterStatus.InvalidValue;
				typedViewModel.Mode.StatusMessage = Strings.ModeOptionMissingWarning;
			}
		}
	}

	internal static void ValidateWirelessGeneralRules(FeatureViewModel viewModel)
	{
		ApplyWirelessGeneralRules(viewModel);
	}
}
