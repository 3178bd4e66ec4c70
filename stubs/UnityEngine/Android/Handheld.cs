// Stands in for Unity's Handheld (the device's vibrator): the call is printed.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate()
        {
            EngineLoop.Print("[handheld] vibrate");
        }
    }
}
