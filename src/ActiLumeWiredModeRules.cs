/*
 * Validates a wired mode view model by requiring the first group's daylight offset to be zero,
 * marking it invalid with a warning otherwise; a view model of any other type raises an
 * ArgumentException.
 */
using System;
using FeatureActiLume;
using FeatureActiLume.ViewModel;
using FeatureGenerics.ViewModel;

internal static class ActiLumeWiredModeRules
{
	internal static void ApplyWiredModeRules(FeatureViewModel viewModel)
	{
		ActiLumeWiredModeViewModelData typedViewModel = viewModel as ActiLumeWiredModeViewModelData;
		if (typedViewModel == null)
		{
			throw new ArgumentException(string.Format(
				FeatureGenerics.FeatureGenericStrings.Validator_IncorrectModelProvided,
				typeof(ActiLumeWiredModeViewModelData).Name));
		}

		// Assumes GroupData holds at least one parameter entry; the other groups are not checked.
		if (typedViewModel.GroupData.Parameters[0].DaylightOffset.Value != 0)
		{
			typedViewModel.GroupData.Parameters[0].DaylightOffset.Status = ParameterStatus.InvalidValue;
			typedViewModel.GroupData.Parameters[0].DaylightOffset.StatusMessage = Strings.DaylightOffsetRangeErrorWarning;
		}
	}

	internal static void ValidateWiredModeRules(FeatureViewModel viewModel)
	{
		ApplyWiredModeRules(viewModel);
	}
}
