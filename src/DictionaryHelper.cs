using System;
using System.Collections.Generic;
using Melretro.SQLtoolbox.DesktopClient;

namespace Melretro.SQLtoolbox.DesktopClient
{
    public static class DictionaryHelper
    {
        // ---------------------- COPY DICTIONARY ------------
        /// <summary>
        /// Copy all items from one dictionary to another dictionary.
        /// </summary>
        /// <remarks>Same as merge. If there is overlap of keys in 
        /// sourceDictionary and targetDictionary then the values will
        /// be overwritten in target.</remarks>
        public static void CopyTo<T>(
            Dictionary<T, T> sourceDictionary,
            Dictionary<T, T> targetDictionary
            )
        {
            // Source values win on shared keys, and keys found only in the target are kept.
            foreach (T key in sourceDictionary.Keys)
            {
                if (targetDictionary.ContainsKey(key))
                {
                    targetDictionary[key] = sourceDictionary[key];
                }
                else
                {
                    targetDictionary.Add(key, sourceDictionary[key]);
                }
            }
        } //end-method

        // ---------------------- RENAME KEY ----------------
        /// <summary>
        /// Rename the key of an entry in a dictionary. Allows key replacement.
        /// Your old key is removed, and a new key created with the same value.
        /// </summary>
        public static void RenameKey<T>(
            Dictionary<T, T> dict,
            T oldkey,
            T newkey)
            where T : class
        {
            ArgumentHelper.AssertNotNull(oldkey, "key");
            ArgumentHelper.AssertNotNull(newkey, "key");

            // A missing old key is a silent no-op, not an error.
            if (false == dict.ContainsKey(oldkey))
            {
                return;
            }
            // If newkey already exists, its value is replaced by the old key's value and the old
            // entry is dropped.
            if (true == dict.ContainsKey(newkey))
            {
                T moved = dict[oldkey];
                dict.Remove(oldkey);
                dict[newkey] = moved;
                return;
            }
            T value = dict[oldkey];
            dict.Remove(oldkey);
            dict.Add(newkey, value);
            return;
        } //end-method

        // --------------------- SET --------------------
        /// <summary>
        /// Set the key of an entry in a dictionary. Allows key 
        /// creation or update when overwriting pre-existing keys.
        /// </summary>
        public static void Set<T>(
            Dictionary<T, T> dict,
            T key,
            T value)
            where T : class
        {
            ArgumentHelper.AssertNotNull(key, "key");
            // Null values are refused, so the readers below can call ToString on anything stored
            // through Set.
            ArgumentHelper.AssertNotNull(value, "value");

            if (false == dict.ContainsKey(key))
            {
                dict.Add(key, value);
                return;
            }
            dict[key] = value;
        }

        // ----------------------- GET --------------------
        /// <summary>
        /// Get the value from a dictionary by key. 
        /// </summary>
        public static K Get<T,K>(
            Dictionary<T, T> dict,
            T key)
            where T : class
        {
            ArgumentHelper.AssertNotNull(key, "key");

            // A missing key yields default(K) before the type check: null, 0, 0.0, false or
            // DateTime.MinValue. An unsupported K only throws when the key exists.
            if (false == dict.ContainsKey(key))
            {
                return default(K);
            }
            // Each reader returns a boxed value of exactly type K, so the cast unboxes without
            // conversion.
            if (typeof(K) == typeof(DateTime))
            { 
                return (K)GetDate<T>(dict, key);
            }
            if (typeof(K) == typeof(string))
            {
                return (K)GetString<T>(dict, key);
            }
            if (typeof(K) == typeof(Int32))
            {
                return (K)GetInt<T>(dict, key);
            }
            if (typeof(K) == typeof(double))
            {
                return (K)GetDouble<T>(dict, key);
            }
            if (typeof(K) == typeof(bool))
            {
                return (K)GetBool<T>(dict, key);
            }
            throw new System.ApplicationException("DictionaryHelper.Get<T,K>(): unknown type requested. type = " + typeof(K));
        }

        /// <summary>
        /// Get the DateTime representation of the value.
        /// </summary>
        /// <remarks>
        /// If the value is a type that can't be converted 
        /// to DateTime then return DateTime.MinValue.
        /// </remarks>
        private static object GetDate<T>(Dictionary<T, T> dict, T key)
        {
            DateTime tResult = DateTime.MinValue;
            // Parsing uses the current culture. On failure TryParse sets the result to
            // default(DateTime), which equals DateTime.MinValue.
            DateTime.TryParse(dict[key].ToString(), out tResult);
            return tResult;
        }

        /// <summary>
        /// Get the string representation of the value.
        /// </summary>
        private static object GetString<T>(Dictionary<T, T> dict, T key)
        {
            return dict[key].ToString();
        }

        /// <summary>
        /// Get the 32-bit integer representation of the value.
        /// </summary>
        /// <remarks>
        /// If the value is a type that can't be converted 
        /// to int then return MinValue for int.
        /// </remarks>
        private static object GetInt<T>(Dictionary<T, T> dict, T key)
        {
            Int32 tResult = Int32.MinValue;
            // TryParse writes 0 on failure, so MinValue is assigned again here. This keeps an
            // unparsable value distinct from a missing key, which returns 0.
            if (!Int32.TryParse(dict[key].ToString(), out tResult))
            {
                tResult = Int32.MinValue;
            }
            return tResult;
        }

        /// <summary>
        /// Get the double representation of the value.
        /// </summary>
        /// <remarks>
        /// If the value is a type that can't be converted 
        /// to double then return MinValue for double.
        /// </remarks>
        private static object GetDouble<T>(Dictionary<T, T> dict, T key)
        {
            double tResult = Double.MinValue;
            // Same rule as GetInt: failure gives Double.MinValue and a missing key gives 0.0. The
            // decimal separator follows the current culture.
            if (!Double.TryParse(dict[key].ToString(), out tResult))
            {
                tResult = Double.MinValue;
            }
            return tResult;
        }

        /// <summary>
        /// Get the bool representation of the value.
        /// </summary>
        /// <remarks>
        /// If the value is a type that can't be converted 
        /// to bool then return FALSE.
        /// </remarks>
        private static object GetBool<T>(Dictionary<T, T> dict, T key)
        {
            bool tResult = false;
            // Only "true" or "false" parse, in any case and with surrounding spaces. "1" or "yes"
            // give false.
            bool.TryParse(dict[key].ToString(), out tResult);
            return tResult;
        }

    } //end-class
} //end-namespace
