/*
 * Signals that a cell held no value when a value type was read. ExcelTableRow.ReadRequiredValue
 * turns it into an InvalidOperationException that carries the same cell message.
 */
using System;

namespace ExcelTableReader
{
    [Serializable]
    class ExcelTableValueMissingException : Exception
    {
        public ExcelTableValueMissingException() { }
        public ExcelTableValueMissingException(string message) : base(message) { }
        public ExcelTableValueMissingException(string message, Exception inner) : base(message, inner) { }
        protected ExcelTableValueMissingException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
