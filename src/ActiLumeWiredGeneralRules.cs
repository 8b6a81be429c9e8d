/*
 * Checks a wired general view model and flags each failing parameter with an invalid status and a
 * warning message; the three checks run independently, so several parameters can be flagged in one
 * pass, and only a view model of the wrong type throws.
 */
using System;
using System.Linq;
using FeatureActiLume;
using FeatureActiLume.ViewModel;
using FeatureGenerics.ViewModel;

internal static class ActiLumeWiredGeneralRules
{
	internal static void ApplyWiredGeneralRules(FeatureViewModel viewModel)
	{
		ActiLumeWiredGeneralViewModelData typedViewModel = viewModel as ActiLumeWiredGeneralViewModelData;
		if (typedViewModel == null)
		{
			throw new ArgumentException(string.Format(
				FeatureGenerics.FeatureGenericStrings.Validator_IncorrectModelProvided,
				typeof(ActiLumeWiredGeneralViewModelData).Name));
		}

		// Unlike the wireless rules, an empty AvailableModes list flags any mode here.
		if (typedViewModel.AvailableModes.Contains(typedViewModel.Mode.Value) == false)
		{
			typedViewModel.Mode.Status = ParameterStatus.InvalidValue;
			typedViewModel.Mode.StatusMessage = Strings.ModeOptionMissingWarning;
		}

		// Only the unlisted value 1 is rejected; 0 and 2 are the listed options.
		if (typedViewModel.PresenceSensorSensitivity.Value == 1)
		{
			typedViewModel.PresenceSensorSensitivity.Status = ParameterStatus.InvalidValue;
			typedViewModel.PresenceSensorSensitivity.StatusMessage = Strings.PresenceSensorSensitivityRangeErrorWarning;
		}

		// The same exclusive 10-to-20 gap as the mode rules' prolong timer: 15 is rejected, while
		// 10 and 20 are accepted.
		if (typedViewModel.NightModeProlongTime.Value > 10)
		{
			if (typedViewModel.NightModeProlongTime.Value < 20)
			{
				typedViewModel.NightModeProlongTime.Status = ParameterStatus.InvalidValue;
				typedViewModel.NightModeProlongTime.StatusMessage = Strings.ProlongTimerRangeErrorWarning;
			}
		}
	}

	internal static void ValidateWiredGeneralRules(FeatureViewModel viewModel)
	{
		ApplyWiredGeneralRules(viewModel);
	}
}
