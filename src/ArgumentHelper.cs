/*
 * Argument checks and a clamp helper that callers run before doing their real work. Each Assert
 * method throws the matching ArgumentException subtype on bad input and does nothing otherwise.
 * GetWithinRange returns a value instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Melretro.SQLtoolbox.DesktopClient
{
    public static class ArgumentHelper
    {
        public static decimal GetWithinRange(decimal value, decimal min, decimal max)
        {
            // Clamps inclusively, for example value 15 with range 0 to 10 gives Max(15,0)=15, then
            // Min(15,10)=10; if min exceeds max, the outer Min makes max win (5, 10, 3 gives 3).
            return Math.Min(Math.Max(value, min), max);
        }

        public static void AssertNotNull<T>(T arg, string argName)
            where T : class
        {
            if (arg == null)
            {
                throw new ArgumentNullException(argName);
            }
        }

        public static void AssertNotNullOrEmpty(string arg, string argName)
        {
            if (String.IsNullOrEmpty(arg))
            {
                throw new ArgumentException("Cannot be null or empty.", argName);
            }
        }

        /// <summary>
        /// Both bounds are inclusive, so value equal to min or max passes.
        /// </summary>
        public static void AssertNotOutOfRange(int value, int min, int max, string name)
        {
            if (value < min)
            {
                throw new ArgumentOutOfRangeException(
                    name,
                    value,
                    String.Format("{0} ({1}) cannot be less than {2}.", name, value, min)
                );
            }

            if (value > max)
            {
                throw new ArgumentOutOfRangeException(
                    name,
                    value,
                    String.Format("{0} ({1}) cannot be greater than {2}.", name, value, max)
                );
            }
        }

        /// <summary>
        /// Valid indexes are 0 through Count-1, so an empty collection rejects every index and its
        /// message reports an upper limit of -1.
        /// </summary>
        public static void AssertNotOutOfRange(ICollection collection, int index, string name)
        {
            if (collection == null)
            {
                // A null collection is reported under the fixed name "collection", not the
                // caller's name.
                throw new ArgumentNullException("collection");
            }

            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(
                    name,
                    index,
                    String.Format("{0} ({1}) cannot be less than 0.", name, index)
                );
            }

            if (index >= collection.Count)
            {
                throw new ArgumentOutOfRangeException(
                    name,
                    index,
                    String.Format("{0} ({1}) cannot be greater than {2}.", name, index, collection.Count - 1)
                );
            }
        }

        public static void AssertEnumMember<T>(T enumValue)
            where T : struct
        {
            // Enum.IsDefined accepts only declared member values, so a flags combination that no
            // single member declares is rejected.
            if (!Enum.IsDefined(enumValue.GetType(), enumValue))
            {
                throw new ArgumentException(String.Format(
                    "Enum value {0} is not defined for enumeration {1}.",
                    enumValue,
                    enumValue.GetType().FullName
                ));
            }
        }
    }
}
