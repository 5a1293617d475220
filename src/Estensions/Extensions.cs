using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CaravanMobileApplication.Estensions
{
    /// <summary>
    /// Contains extension classes
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Extends string to include a like method, works with %Like%
        /// Example use s = "abcdef"; bool IsMatch = s.Like("cd"); //true
        /// </summary>
        public static bool Like(this string s, string pattern)
        {
            // The pattern is used as a regular expression and is not escaped, e.g. "a.c" matches
            // "abc".
            pattern = ".*" + pattern + ".*";

            return Regex.IsMatch(s, pattern, RegexOptions.IgnoreCase);
        }

        public static IEnumerable<Exception> GetInnerExceptions(this Exception ex)
        {
            // Because this is an iterator, the null check runs only when enumeration starts.
            if (ex == null)
            {
                throw new ArgumentNullException("ex");
            }
            var innerException = ex;
            // Yields the exception itself first, then each InnerException down to the innermost.
            do
            {
                yield return innerException;
                innerException = innerException.InnerException;
            }
            while (innerException != null);
        }

    }
}
