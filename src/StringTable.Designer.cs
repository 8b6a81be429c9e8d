internal static class StringTable {
    public static string StringOne => StringDecoder.ahw(28488);
    public static string StringTwo => StringDecoder.ahw(28542);
    public static string StringThree => StringDecoder.ahw(25114);
    public static string StringFour => StringDecoder.ahw(28445);
    public static string StringFive => StringDecoder.ahw(28417);
    public static string StringSix => StringDecoder.ahw(24794);
    public static string StringSeven => StringDecoder.ahw(28339);
    public static string StringEight => StringDecoder.ahw(28456);
}
