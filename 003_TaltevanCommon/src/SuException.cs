using System;
using System.Runtime.CompilerServices;

namespace Taltevan.Common
{
    public class SuException : Exception
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SuException()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SuException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The causing error stays reachable through InnerException; passing null simply leaves it
        /// unset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SuException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
