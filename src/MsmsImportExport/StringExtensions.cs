namespace MsmsImportExport {
    internal static class StringExtensions {
        public static string Left(this string text, int length) {
            return text.Substring(0, length);
        }

        /// <summary>
        /// The whole text when the separator is absent.
        /// </summary>
        public static string BeforeFirst(this string text, char separator) {
            var index = text.IndexOf(separator);
            return index < 0 ? text : text.Substring(0, index);
        }

        /// <summary>
        /// An empty string when the separator is absent.
        /// </summary>
        public static string AfterFirst(this string text, char separator) {
            var index = text.IndexOf(separator);
            return index < 0 ? string.Empty : text.Substring(index + 1);
        }
    }
}
