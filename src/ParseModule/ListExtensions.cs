/*
 * Converts the server's object-valued nested lists into typed lists, building new lists at every
 * level.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ParseModule {
    /// <summary>
    /// Converts nested lists of server values into typed lists.
    /// </summary>
    public static class ListExtensions {
        public static List<List<List<T>>> CastNestedILists<T>(this IList<IList<IList<object>>> lists) {
            return lists.Select(list => list.CastNestedILists<T>()).ToList();
        }

        public static List<List<T>> CastNestedILists<T>(this IList<IList<object>> lists) {
            // Each leaf goes through Convert.ChangeType, so a long 3 becomes an int 3; a value
            // that cannot convert throws.
            return lists.Select(list => list.Select(value => (T)Convert.ChangeType(value, typeof(T))).ToList()).ToList();
        }
    }
}
