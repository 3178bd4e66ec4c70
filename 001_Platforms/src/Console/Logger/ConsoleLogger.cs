/*
 * Static helpers that add a library tag to a message and then either pass it to the matching Unity
 * console call or wrap it in one of the library's exceptions and throw it.
 */
using Platforms.Console.Exceptions;

namespace Platforms.Console.Logger
{
    public class ConsoleLogger
    {
        public static void Log(object message)
        {
            UnityEngine.Debug.Log("[Unity Input Platforms] " + message);
        }

        public static void LogWarning(object message)
        {
            UnityEngine.Debug.LogWarning("[Unity Input Platforms, WARNING] " + message);
        }

        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError("[Unity Input Platforms, ERROR] " + message);
        }

        /// <summary>
        /// This method never returns normally, so a call ends the caller's current path, and the
        /// stack trace printed after the marker shows where it failed.
        /// </summary>
        public static void RunException(object message)
        {
            throw new PlatformsErrorException("[Unity Input Platforms, EXCEPTION ERROR]\n" + message + "\n----- See line that failed below -----\n");
        }

        public static void RunInputException(object message)
        {
            throw new PlatformsErrorInputException("[Unity Input Platforms, EXCEPTION ERROR]\n" + message + "\n----- See line that failed below -----\n");
        }
    }
}
