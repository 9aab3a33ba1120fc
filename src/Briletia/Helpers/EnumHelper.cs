/*
 * Static helpers that return an enum type's values, underlying integer values or names. Each first
 * rejects any type argument that is not an enum with an ArgumentException, since the IConvertible
 * constraint alone does not ensure that.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Briletia.Helpers
{
    public static class EnumHelper
    {
        public static TEnum[] GetEnumValues<TEnum>() where TEnum : IConvertible
        {
            if (!typeof(TEnum).IsEnum)
            {
                throw new ArgumentException(string.Format("Passed type \"{0}\" is no Enumeration!", typeof(TEnum)));
            }

            return Enum.GetValues(typeof(TEnum)) as TEnum[];
        }

        public static int[] GetEnumIntValues<TEnum>() where TEnum : IConvertible
        {
            if (!typeof(TEnum).IsEnum)
            {
                throw new ArgumentException(string.Format("Passed type \"{0}\" is no Enumeration!", typeof(TEnum)));
            }

            return Enum.GetValues(typeof(TEnum)) as int[];
        }

        public static string[] GetEnumNames<TEnum>(int[] indices = null) where TEnum : IConvertible
        {
            if (!typeof(TEnum).IsEnum)
            {
                throw new ArgumentException(string.Format("Passed type \"{0}\" is no Enumeration!", typeof(TEnum)));
            }

            var names = Enum.GetNames(typeof(TEnum));
            if (indices == null) return names;

            // The names and values arrays come back in the same order, so a value's position in
            // keys is also the position of its name. With A = 0 and B = 5, indices {5, 0, 7} yield
            // {"B", "A"}, because 7 matches nothing and is skipped.
            var keys = GetEnumIntValues<TEnum>().ToList();
            var reindexedNames = new List<string>();

            for (int i = 0; i < indices.Length; i++)
            {
                int index = keys.IndexOf(indices[i]);
                if (index >= 0) reindexedNames.Add(names[index]);
            }

            return reindexedNames.ToArray();
        }
    }
}
