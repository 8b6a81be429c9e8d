// Stand-in for the host's string tables: each text is its own name.
namespace Localisation
{
    public static class StringTable
    {
        public static string Americas => nameof(Americas);
        public static string AverageBasedMotionDetect => nameof(AverageBasedMotionDetect);
        public static string ChannelFive => nameof(ChannelFive);
        public static string ChannelFour => nameof(ChannelFour);
        public static string ChannelOne => nameof(ChannelOne);
        public static string ChannelSeven => nameof(ChannelSeven);
        public static string ChannelSix => nameof(ChannelSix);
        public static string ChannelThree => nameof(ChannelThree);
        public static string ChannelTwo => nameof(ChannelTwo);
        public static string DefaultOption => nameof(DefaultOption);
        public static string Disable => nameof(Disable);
        public static string Eight => nameof(Eight);
        public static string EmeaAnz => nameof(EmeaAnz);
        public static string Fifteen => nameof(Fifteen);
        public static string Five => nameof(Five);
        public static string FiveHundredAndSixty => nameof(FiveHundredAndSixty);
        public static string Forceable => nameof(Forceable);
        public static string ForceDisableLocaldim => nameof(ForceDisableLocaldim);
        public static string Four => nameof(Four);
        public static string LinkToAll => nameof(LinkToAll);
        public static string LinkWithin => nameof(LinkWithin);
        public static string Mimic => nameof(Mimic);
        public static string Nineteen => nameof(Nineteen);
        public static string Off => nameof(Off);
        public static string On => nameof(On);
        public static string One => nameof(One);
        public static string OneTwenty => nameof(OneTwenty);
        public static string Pa => nameof(Pa);
        public static string PirAndWa => nameof(PirAndWa);
        public static string PresenceSensorSensitivityHigh => nameof(PresenceSensorSensitivityHigh);
        public static string PresenceSensorSensitivityLow => nameof(PresenceSensorSensitivityLow);
        public static string Seventeen => nameof(Seventeen);
        public static string Six => nameof(Six);
        public static string Sixty => nameof(Sixty);
        public static string Ten => nameof(Ten);
        public static string Thirteen => nameof(Thirteen);
        public static string Thirty => nameof(Thirty);
        public static string Thirty5 => nameof(Thirty5);
        public static string ThirtyMinutes => nameof(ThirtyMinutes);
        public static string Three => nameof(Three);
        public static string ThreeHundredAndSixty => nameof(ThreeHundredAndSixty);
        public static string Twelve => nameof(Twelve);
        public static string Twenty => nameof(Twenty);
        public static string TwentyFive => nameof(TwentyFive);
        public static string TwentyFour => nameof(TwentyFour);
        public static string Twentyfour => nameof(Twentyfour);
        public static string Twentyone => nameof(Twentyone);
        public static string Twentytwo => nameof(Twentytwo);
        public static string Two => nameof(Two);
        public static string UseIrLinker => nameof(UseIrLinker);
        public static string UseOccupancyDimmer => nameof(UseOccupancyDimmer);
        public static string Wa => nameof(Wa);
        public static string Zero => nameof(Zero);
    }
}

namespace Utility.Strings
{
    public static class ActiLumeWiredSensorStrings
    {
        public static string ActiLumeWiredNightModeHoldTimeError => nameof(ActiLumeWiredNightModeHoldTimeError);
        public static string ActiLumeWiredNightModeProlongTimeError => nameof(ActiLumeWiredNightModeProlongTimeError);
        public static string ActiLumeWiredNightModeBackgroundLevel1Error => nameof(ActiLumeWiredNightModeBackgroundLevel1Error);
    }
}
