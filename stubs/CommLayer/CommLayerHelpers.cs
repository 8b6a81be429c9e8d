// Stand-in for the host communication layer's helpers: the byte-order conversion and the
// device-type names.

namespace CommLayer
{
    public static class Conversion
    {
        /// <summary>The value's two bytes, high byte first.</summary>
        public static byte[] ToBigEndianByteArray(ushort value)
        {
            return new[] { (byte)(value >> 8), (byte)value };
        }
    }
}

namespace CommLayer.ActiLume.Translatables
{
    public static class DaliZentevikStrings
    {
        /// <summary>The device-type name of the DALI controller.</summary>
        public static string ID => "ActiLume DALI";
    }
}
