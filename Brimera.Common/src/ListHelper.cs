/*
 * Returns a new array with one element replaced, removed or appended, leaving the input array as
 * it was.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Common
{
    //Aide sur les listes (tableaux).
    public static class ListHelper
    {
        public static T[] AddOrReplace<T>(T[] array, T oldItem, T newItem)
        {
            var oldIndex = -1;
            var lst = array.ToList();
            // IndexOf uses the type's equality, so only the first matching element is affected; a
            // null oldItem is never searched.
            if (oldItem != null) oldIndex = lst.IndexOf(oldItem);
            if (oldIndex >= 0)
            {
                // Example: [a, b] with old b and new c gives [a, c]; a null new item removes b; an
                // absent old item with new c gives [a, b, c].
                if (newItem != null) lst[oldIndex] = newItem;
                else lst.Remove(oldItem);
            }
            else if (newItem != null)
            {
                lst.Add(newItem);
            }
            return lst.ToArray();
        }
    }
}
