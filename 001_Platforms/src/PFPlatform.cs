/*
 * Target platforms the library tells apart, with Unknown as the fallback.
 */
namespace Platforms
{
    public enum PFPlatform
    {
        //Desktop Platforms
        Windows,
        MacOS,
        Linux,

        Android,
        XboxOne,
        iPhone,
        WebGL,

        Unknown
    }
}
