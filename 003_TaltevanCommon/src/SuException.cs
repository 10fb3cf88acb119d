/*
 * Declares an exception type with no members of its own; each constructor only forwards to
 * Exception.
 */
using System;

namespace Taltevan.Common
{
    public class SuException : Exception
    {
        public SuException()
        {
        }

        public SuException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception reachable through InnerException.
        /// </summary>
        public SuException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
