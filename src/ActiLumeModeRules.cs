/*
 * Checks a mode view model in place, marking offending parameters invalid with a message; statuses
 * are set here but never cleared, and only a view model of the wrong type throws.
 */
using System;
using FeatureActiLume;
using FeatureActiLume.ViewModel;
using FeatureGenerics.ViewModel;

internal static class ActiLumeModeRules
{
	internal static void ApplyModeRules(FeatureViewModel viewModel)
	{
		ActiLumeModeViewModelData typedViewModel = viewModel as ActiLumeModeViewModelData;
		if (typedViewModel == null)
		{
			throw new ArgumentException(string.Format(
				FeatureGenerics.FeatureGenericStrings.Validator_IncorrectModelProvided,
				typeof(ActiLumeModeViewModelData).Name));
		}
		// Flags values strictly between 10 and 20: 15 is rejected, while 10 and 20 pass.
		if (typedViewModel.ProlongTimer.Value > 10)
		{
			if (typedViewModel.ProlongTimer.Value < 20)
			{
				typedViewModel.ProlongTimer.Status = ParameterStatus.InvalidValue;
				typedViewModel.ProlongTimer.StatusMessage = Strings.ResourceText96;
			}
		}

		// Checks only the first group, which must exist, and requires its daylight offset to be
		// zero.
		if (typedViewModel.GroupData.Parameters[0].DaylightOffset.Value != 0)
		{
			typedViewModel.GroupData.Parameters[0].DaylightOffset.Status = ParameterStatus.InvalidValue;
			typedViewModel.GroupData.Parameters[0].DaylightOffset.StatusMessage = Strings.ResourceText95;
		}
	}

	internal static void ValidateModeRules(FeatureViewModel viewModel)
	{
		ApplyModeRules(viewModel);
	}
}
