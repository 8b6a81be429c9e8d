// Stand-in for the plug-in's hidden-value helpers. Nothing is decoded here: GetInt(n) returns n
// and the string calls return an opaque token, so every value the real tables would give stays
// hidden.

public static class ResourceLoader
{
    public static int GetInt(int index) => index;
}

public static class StringDecoder
{
    public static string ahw(int index) => "#" + index;

    public static string GetString(int index) => "#" + index;

    public static string Decode(int index) => "#" + index;
}
