using System.Collections.Generic;
using Models.Models;

namespace ServicesWFS8.StaticData
{
    /// <summary>
    /// Blank placeholder: no letter shapes for this game are available, so the table has no
    /// entries and LetterPatternService reports a missing pattern for every letter.
    /// </summary>
    public static class LetterPatterns_WordsWithFriends
    {
        public static readonly Dictionary<char, List<LetterPattern>> letterPatterns = new Dictionary<char, List<LetterPattern>>();
    }
}
