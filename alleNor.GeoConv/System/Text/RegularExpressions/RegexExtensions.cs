/*
 * Adds MatchOrNull, which returns the first match only when it starts at 0 and covers the whole
 * input, and otherwise returns null, so a pattern acts as if anchored at both ends.
 */
#region using statements

using System.Text.RegularExpressions;

#endregion

namespace System.Text.RegularExpressions
{
    public static class RegexExtensions
    {
        // ******************************************************************
        public static Match MatchOrNull(this Regex pattern, string input)
        {
            Match result = pattern.Match(input);
            return !result.Success || (result.Index != 0) || (result.Length != input.Length) ? 
                null : result;
        }

    }
}
