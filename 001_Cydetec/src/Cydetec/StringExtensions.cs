/*
 * String helpers that title-case a word and parse an enum member from its name.
 */
using System;

namespace Cydetec
{
    public static class StringExtensions
    {
        public static string ToTitleCase(this string str)
        {
            // "hELLO" becomes "Hello"; a single character is just upper-cased, and an empty string
            // comes back unchanged.
            if (str.Length > 1)
            {
                return str.Substring(0, 1).ToUpper() + str.Substring(1).ToLower();
            }
            if (str.Length > 0)
            {
                return str.ToUpper();
            }
            return str;
        }

        /// <summary>
        /// 文字列からenumを作る
        /// ハードコーディングする時とかに
        /// </summary>
        /// <typeparam name="T">enum型</typeparam>
        /// <param name="name">enumの名前</param>
        /// <returns></returns>
        public static T ToEnum<T>(this string name)
        {
            // Enum.Parse throws ArgumentException when the name matches no member.
            return (T)Enum.Parse(typeof(T), name);
        }
    }
}
