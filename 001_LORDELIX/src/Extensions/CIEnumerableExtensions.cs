using System;
using System.Collections;
using System.Collections.Generic;

namespace LORDELIX.Extensions
{
    public static class CIEnumerableExtensions
    {
        /// <summary>
        /// Returns all items that are not of type excludeType
        /// </summary>
        /// <typeparam name="excludeType"></typeparam>
        /// <param name="enumerable"></param>
        /// <returns></returns>
        public static IEnumerable NotOfType<excludeType>(this IEnumerable enumerable)
        {
            // The result is a new list filled eagerly, not a lazy view of the source.
            List<object> result = new List<object>();
            foreach (var item in enumerable)
            {
                // "is" also matches subclasses and implemented interfaces. Null items never match,
                // so they are kept.
                if (!(item is excludeType))
                    result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Returns all items whose exact type is not excludeType
        /// </summary>
        /// <typeparam name="baseType"></typeparam>
        /// <param name="enumerable"></param>
        /// <param name="excludeType"></param>
        /// <returns></returns>
        public static IEnumerable<baseType> NotOfType<baseType>(this IEnumerable<baseType> enumerable, Type excludeType)
        {
            List<baseType> result = new List<baseType>();
            foreach (var item in enumerable)
            {
                object obj = item;
                // This is an exact type comparison, so subclasses of excludeType are kept. Items
                // must not be null, since GetType is called on each one.
                if (!(obj.GetType().Equals(excludeType)))
                {
                    baseType kvp = (baseType)obj;
                    result.Add(kvp);
                }
            }
            return result;
        }
    }
}
