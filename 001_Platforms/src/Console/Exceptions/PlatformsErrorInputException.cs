/*
 * Exception for input-manager failures, thrown by ConsoleLogger.RunInputException; unlike
 * PlatformsErrorException, the parameterless constructor supplies a default message.
 */
using System;
using System.Runtime.Serialization;

namespace Platforms.Console.Exceptions
{
    [Serializable]
    public class PlatformsErrorInputException : Exception
    {
        public PlatformsErrorInputException() : base("There is an error with the input manager.") { }
        public PlatformsErrorInputException(string message) : base(message) { }
        public PlatformsErrorInputException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Needed so this Serializable type can be rebuilt during deserialization.
        /// </summary>
        protected PlatformsErrorInputException(
           SerializationInfo info,
           StreamingContext context) : base(info, context) { }
    }
}
