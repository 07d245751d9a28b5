/*
 * Exception type with a parameterless constructor and the protected serialization constructor that
 * rebuilds it from SerializationInfo.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Security;

namespace System.Threading
{
    [Serializable]
    class OpenMPWithMultipleAppdomainsException : Exception
    {
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        public OpenMPWithMultipleAppdomainsException() { }
    }
}
