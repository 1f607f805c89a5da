/*
 * Case-insensitive wildcard matching: '*' becomes the regex '.*' and '?' becomes '.', while every
 * other character keeps its regex meaning.
 */
namespace SSISLogAutoAnalyzerExtensions
{
    using System;
    using System.Text.RegularExpressions;

    public static class StringUtilities
    {
        public static bool IsStringLike(this string exactString, string wildcardString)
        {
            bool result = false;
            string input = wildcardString.Replace("*", ".*");
            input = input.Replace("?", ".");
            // The anchors force a whole-string match, so "Data*Task" becomes ^Data.*Task$, which
            // matches "data flow task" but not "My Data Flow Task 2".
            input = "^" + input + "$";
            Regex regex = new Regex(input, RegexOptions.IgnoreCase);
            result = regex.IsMatch(exactString);

            return result;
        }

        public static bool ContainsStringLike(this string exactString, string wildcardString)
        {
            bool result = false;
            string input = wildcardString.Replace("*", ".*");
            input = input.Replace("?", ".");
            // With no anchors a match anywhere in the string counts, so "Data*Task" also matches
            // "My Data Flow Task 2".
            Regex regex = new Regex(input, RegexOptions.IgnoreCase);
            result = regex.IsMatch(exactString);

            return result;
        }
    }
}
