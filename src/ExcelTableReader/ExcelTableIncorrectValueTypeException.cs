using System;

namespace ExcelTableReader
{
    /// <summary>
    /// Thrown by ExcelTableRow.Read when a cell holds a value of another type than the one asked
    /// for.
    /// </summary>
    [Serializable]
    public class ExcelTableIncorrectValueTypeException : Exception
    {
        public ExcelTableIncorrectValueTypeException() { }
        public ExcelTableIncorrectValueTypeException(string message) : base(message) { }
        public ExcelTableIncorrectValueTypeException(string message, Exception inner) : base(message, inner) { }
        protected ExcelTableIncorrectValueTypeException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
