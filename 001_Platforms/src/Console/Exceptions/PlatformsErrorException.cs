/*
 * Exception for general library failures, thrown by ConsoleLogger.RunException with a tagged
 * message; the protected constructor lets this serializable type be deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace Platforms.Console.Exceptions
{
    [Serializable]
    public class PlatformsErrorException : Exception
    {
        public PlatformsErrorException() { }
        public PlatformsErrorException(string message) : base(message) { }
        public PlatformsErrorException(string message, Exception inner) : base(message, inner) { }
        protected PlatformsErrorException(
           SerializationInfo info,
           StreamingContext context) : base(info, context) { }
    }
}
