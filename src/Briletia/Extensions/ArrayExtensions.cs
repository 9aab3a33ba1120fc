using System;
using System.Collections.Generic;
using System.Text;
using Briletia.Helpers;
using UnityEngine;

namespace Briletia.Extensions {
    public static class ArrayExtensions {

        /// <summary>
        /// Inserts the provided element at the specified index, in any array object. The Lenght of the array will be increased by "elements.Length"<para/>
        /// Return a NEW array.
        /// https://stackoverflow.com/a/46728249
        /// </summary>
        /// <typeparam name="T">Generic type of the array</typeparam>
        /// <param name="original">The original Array</param>
        /// <param name="index">The index to place the new values</param>
        /// <param name="elements">Any amount of elements to insert</param>
        /// <returns>A new Array containing the specified values, placed at the specified index. Example: ["a", "b", "c"] inserting index = 1 and 3 elements, it becomes: ["a", "new1", "new2", "new3", "b", "c"]</returns>
        public static T[] Insert<T>(this T[] original, int index, params T[] elements) {
            // Out-of-range indexes are clamped, so a negative index prepends and one past the end
            // appends. The original array is left unchanged.
            index = Mathf.Clamp(index, 0, original.Length);
            T[] result = new T[original.Length + elements.Length];
            // Copies the head, then the new elements, then the tail shifted right by
            // elements.Length.
            if (index > 0)
                System.Array.Copy(original, 0, result, 0, index);
            System.Array.Copy(elements, 0, result, index, elements.Length);
            if (index < original.Length)
                System.Array.Copy(original, index, result, index + elements.Length, original.Length - index);
            return result;
        }

        /// <summary>
        /// Moves the item to the specified absolute index
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="item"></param>
        /// <param name="newIndex"></param>
        public static void Move<T>(this IList<T> list, T item, int newIndex) {
            // A null item, or one not found in the list, is logged and leaves the list unchanged.
            if (item == null) {
                BriletiaLogger.Error(typeof(IList<T>), "Unable to move item NULL.");
                return;
            }

            int oldIndex = list.IndexOf(item);
            if (oldIndex < 0) {
                BriletiaLogger.Error(typeof(IList<T>), "Unable to move item, not found in the list.");
                return;
            }

            // Equal indexes return before any removal, so the list is not touched.
            if (oldIndex == newIndex)
                return; // This is already the object we want.

            list.RemoveAt(oldIndex);

            // Ensure the new index is clamped within bounds
            newIndex = Mathf.Clamp(newIndex, 0, list.Count);
            // The clamp uses the shortened list's count, so an index at or past the end appends.
            list.Insert(newIndex, item);
        }

        /// <summary>
        /// Moves the item at oldIndex to the specified absolute Index
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="oldIndex"></param>
        /// <param name="newIndex"></param>
        public static void Move<T>(this IList<T> list, int oldIndex, int newIndex) {
            // Only oldIndex is checked here. Any newIndex is accepted and clamped after removal.
            if (oldIndex < 0 || oldIndex >= list.Count) {
                BriletiaLogger.ErrorFormat(typeof(IList<T>), "Can't move item from index {0}. Array size is {1}.", oldIndex, list.Count);
                return;
            }

            if (oldIndex == newIndex)
                return; // This is already the object we want.

            T item = list[oldIndex];
            list.RemoveAt(oldIndex);
            
            // Ensure the new index is clamped within bounds
            newIndex = Mathf.Clamp(newIndex, 0, list.Count);
            list.Insert(newIndex, item);
        }


        /// <summary>
        /// Null or empty gives "", and a single element gives its ToString with no separator.
        /// ["a","b","c"] with defaults gives "a, b, c". A null element throws on ToString.
        /// </summary>
        public static string ToConcattedString<T>(this T[] original, char concatChar = ',', bool insertSpace = true) {
            if (original == null || original.Length == 0)
                return "";
            else if (original.Length == 1)
                return original[0].ToString();
            else {
                string concat = concatChar.ToString();
                if (insertSpace) concat += " ";
                StringBuilder result = new();
                for (int i = 0; i < original.Length - 1; i++) {
                    result.Append(original[i].ToString() + concat);
                }
                result.Append(original[original.Length - 1].ToString());
                return result.ToString();
            }
        }
    }
}
