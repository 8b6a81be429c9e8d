// Stand-in for the host framework's string table: short texts; format strings keep the
// placeholders their callers fill.
namespace FeatureGenerics
{
    public static class FeatureGenericStrings
    {
        public static string DataHandler_Error_FeatureDataIsInvalid => "Feature data of {0} is invalid";
        public static string DataHandler_Error_LoadedDataIsNotValid => "Loaded data of {0} is not valid";
        public static string DataHandler_Error_WhileLoadingFeatureValues => "Error while loading the values of {0}";
        public static string Feature_ValueStr => "Value";
        public static string Script_FeatureValueNotWithinRange => "{0} is not within the range {1}";
        public static string Script_FeatureValuesNull => "Feature values";
        public static string ToString_SplitBetweenTitleAndValue => ": ";
        public static string Undefined => "undefined";
        public static string Validator_IncorrectModelProvided => "Incorrect model provided, expected {0}";
        public static string Validator_ViewModelIsNull => "The view model is null";
        public static string Validator_ViewModelTypeIncorrect => "The view model is not of type {0}";
        public static string ViewModel_HalfMinutes => "half minutes";
        public static string ViewModel_Lux => "lux";
        public static string ViewModel_Minutes => "minutes";
        public static string ViewModel_Seconds => "seconds";
        public static string ViewModel_Percentage => "%";
    }
}
