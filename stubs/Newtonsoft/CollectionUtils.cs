// Stand-in for the collection helpers of the Json.NET source drop for Unity (Newtonsoft.Json.Utilities), which the NuGet package keeps internal.
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    public static class CollectionUtils
    {
        /// <returns>The index of the first item that matches, or -1.</returns>
        public static int IndexOf<T>(this IEnumerable<T> collection, Func<T, bool> predicate)
        {
            int index = 0;
            foreach (T item in collection)
            {
                if (predicate(item))
                {
                    return index;
                }

                index++;
            }

            return -1;
        }
    }
}
