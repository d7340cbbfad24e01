/*
 * Extension that joins each element's ToString with a separator, e.g. {1, 2} with ", " gives "1,
 * 2".
 */
#region using statements

using System.Linq;

#endregion

namespace System.Collections.Generic
{
    public static class EnumerableExtensions
    {
        // ******************************************************************
        public static string ToString<T>(this IEnumerable<T> source, string separator)
        {
            return string.Join(separator, source.Select(x => x.ToString()));
        }

    }
}
