/*
 * Typed reads from string-keyed object dictionaries such as peak records. Get with only a name
 * throws InvalidOperationException for a missing key, and Get with a default returns that default.
 * Both cast the stored object to T.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MsmsImportExport {
    internal static class DictionaryExtensions {
        public static T Get<T>(this IDictionary<string, object> hit, string name) {
            object value;
            if (!hit.TryGetValue(name, out value)) {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Element: {0} not found", name));
            }
            return (T)value;
        }

        public static T Get<T>(this IDictionary<string, object> hit, string name, T defaultValue) {
            object value;
            if (!hit.TryGetValue(name, out value)) {
                return defaultValue;
            }
            return (T)value;
        }

        internal static void AddRange(this IDictionary<string, object> hit, IEnumerable<KeyValuePair<string, object>> items) {
            foreach (var item in items) {
                // Add rejects a key that is already present, so a duplicate stops the copy midway.
                hit.Add(item);
            }
        }

    }
}
