/*
 * Exception with no members beyond the four standard constructors; the protected one rebuilds it
 * from SerializationInfo, matching the Serializable attribute.
 */
using System;
using System.Runtime.Serialization;

namespace MsmsImportExport {
    [Serializable]
    internal class MS2FileCreationException : Exception {
        public MS2FileCreationException() { }
        public MS2FileCreationException(string message) : base(message) { }
        public MS2FileCreationException(string message, Exception inner) : base(message, inner) { }
        protected MS2FileCreationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
