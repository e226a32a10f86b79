/*
 * Builds a fixed lookup table from each of 32 uppercase letters (A to Z plus Æ, Ø, Å, Ä, Ö and Ü)
 * to a list of LetterPattern values made only from literal numbers. Every entry's list holds
 * exactly one pattern. Each pattern repeats its key character and is given two integers and two
 * sets of integer pairs. There are no methods: the table is built once, when the class is first
 * touched, and callers read it by character.
 */
using Models.Models;
using System.Collections.Generic;

namespace ServicesWFS8.StaticData
{
  /// <summary>
  /// As a static class it cannot be instantiated, and its one field is the only way in. That
  /// field's initializer runs once, before the class is first used. An error in any literal below
  /// therefore surfaces on first access as a TypeInitializationException rather than at the faulty
  /// line. One such error is a key listed twice, because the dictionary initializer calls Add and
  /// Add throws on a duplicate key.
  /// </summary>
  public static class LetterPatterns_Wordfeud
  {
    /// <summary>
    /// readonly only fixes the reference. The dictionary, its lists and their sets can still be
    /// changed by any caller, and such changes are seen everywhere. Lookup matches the char
    /// exactly, so lowercase letters and any unlisted character are absent: the indexer throws
    /// KeyNotFoundException, while TryGetValue returns false. A duplicate pair inside one HashSet
    /// is dropped without error. In every entry, each pair's first number is below the second
    /// integer argument and its second number is below the first. For example, 'A' (41, 31) reaches
    /// (30, 0) and (27, 37), and 'Q' (74, 43) reaches (41, 1) and (1, 72). Keep that relation when
    /// editing.
    /// </summary>
    public static readonly Dictionary<char, List<LetterPattern>> letterPatterns = new Dictionary<char, List<LetterPattern>>
    {
        { 'A', new List<LetterPattern>
            {
                new LetterPattern('A', 41, 31,
                    new HashSet<(int, int)> { (15, 1), (15, 2), (15, 3), (10, 13), (20, 13), (15, 25), (3, 37), (27, 37) },
                    new HashSet<(int, int)> { (0, 0), (30, 0), (4, 11), (26, 11), (15, 18), (15, 34) }
                )
            }
        },
        { 'B', new List<LetterPattern>
            {
                new LetterPattern('B', 41, 28,
                    new HashSet<(int, int)> { (2, 2), (2, 37), (2, 19), (8, 19), (13, 1), (13, 19), (13, 38), (16, 19), (23, 9), (24, 30) },
                    new HashSet<(int, int)> { (25, 2), (26, 39), (26, 19), (13, 7), (13, 13), (13, 24), (13, 33) }
                )
            }
        },
        { 'C', new List<LetterPattern>
            {
                new LetterPattern('C', 43, 29,
                    new HashSet<(int, int)> { (25, 3), (19, 2), (5, 8), (2, 21), (6, 35), (18, 39), (25, 39) },
                    new HashSet<(int, int)> { (1, 1), (1, 40), (10, 21), (17, 21), (26, 21), (14, 12), (14, 31) }
                )
            }
        },
        { 'D', new List<LetterPattern>
            {
                new LetterPattern('D', 42, 27,
                    new HashSet<(int, int)> { (2, 2), (1, 20), (2, 39), (24, 20), (20, 7), (20, 34) },
                    new HashSet<(int, int)> { (25, 2), (25, 40), (13, 20) }
                )
            }
        },
        { 'E', new List<LetterPattern>
            {
                new LetterPattern('E', 41, 24,
                    new HashSet<(int, int)> { (2, 2), (12, 2), (22, 2), (2, 11), (3, 19), (11, 19), (19, 19), (2, 28), (2, 38), (11, 38), (21, 38) },
                    new HashSet<(int, int)> { (13, 11), (22, 11), (13, 29), (22, 29) }
                )
            }
        },
        { 'F', new List<LetterPattern>
            {
                new LetterPattern('F', 41, 23,
                    new HashSet<(int, int)> { (2, 2), (2, 20), (2, 38), (11, 2), (20, 2), (11, 20), (19, 20) },
                    new HashSet<(int, int)> { (11, 11), (15, 11), (20, 11), (11, 31), (20, 31), (11, 38), (20, 38) }
                )
            }
        },
        { 'G', new List<LetterPattern>
            {
                new LetterPattern('G', 42, 27,
                    new HashSet<(int, int)> { (17, 1), (2, 21), (24, 22), (24, 30), (18, 21), (16, 39) },
                    new HashSet<(int, int)> { (1, 1), (16, 30), (25, 16), (1, 40), (24, 13), (15, 13) }
                )
            }
        },
        { 'H', new List<LetterPattern>
            {
                new LetterPattern('H', 41, 26,
                    new HashSet<(int, int)> { (2, 2), (2, 19), (2, 37), (23, 2), (23, 19), (23, 37), (7, 19), (13, 19), (18, 19) },
                    new HashSet<(int, int)> { (13, 1), (13, 13), (13, 25), (13, 37) }
                )
            }
        },
        { 'I', new List<LetterPattern>
            {
                new LetterPattern('I', 41, 22,
                    new HashSet<(int, int)> { (2, 1), (10, 1), (19, 1), (10, 7), (10, 19), (10, 30), (10, 38), (2, 38), (19, 38) },
                    new HashSet<(int, int)> { (2, 6), (2, 20), (2, 29), (2, 34), (19, 6), (19, 20), (19, 29), (19, 34) }
                )
            }
        },
        { 'J', new List<LetterPattern>
            {
                new LetterPattern('J', 42, 23,
                    new HashSet<(int, int)> { (20, 1), (20, 11), (20, 21), (20, 29), (9, 39), (2, 38) },
                    new HashSet<(int, int)> { (1, 1), (1, 21), (11, 1), (11, 10), (11, 21), (11, 30), (20, 39) }
                )
            }
        },
        { 'K', new List<LetterPattern>
            {
                new LetterPattern('K', 41, 27,
                    new HashSet<(int, int)> { (2, 2), (2, 20), (2, 39), (10, 18), (17, 8), (21, 2), (17, 30), (23, 38) },
                    new HashSet<(int, int)> { (13, 1), (13, 39), (25, 20), (17, 18) }
                )
            }
        },
        { 'L', new List<LetterPattern>
            {
                new LetterPattern('L', 41, 23,
                    new HashSet<(int, int)> { (2, 1), (2, 20), (2, 38), (11, 38), (20, 38) },
                    new HashSet<(int, int)> { (11, 1), (11, 20), (11, 31), (20, 2), (20, 20) }
                )
            }
        },
        { 'M', new List<LetterPattern>
            {
                new LetterPattern('M', 41, 28,
                    new HashSet<(int, int)> { (3, 3), (1, 20), (2, 37), (24, 3), (25, 20), (25, 36), (14, 35) },
                    new HashSet<(int, int)> { (14, 1), (14, 18), (7, 39), (20, 39) }
                )
            }
        },
        { 'N', new List<LetterPattern>
            {
                new LetterPattern('N', 41, 26,
                    new HashSet<(int, int)> { (1, 1), (1, 20), (1, 37), (7, 9), (12, 19), (23, 1), (23, 20), (23, 37), (17, 31) },
                    new HashSet<(int, int)> { (12, 1), (12, 39), (17, 10), (7, 31) }
                )
            }
        },
        { 'O', new List<LetterPattern>
            {
                new LetterPattern('O', 42, 29,
                    new HashSet<(int, int)> { (14, 1), (1, 21), (27, 21), (14, 39), (25, 11) },
                    new HashSet<(int, int)> { (2, 2), (26, 2), (2, 39), (26, 39), (14, 7), (14, 21), (21, 21) }
                )
            }
        },
        { 'P', new List<LetterPattern>
            {
                new LetterPattern('P', 41, 25,
                    new HashSet<(int, int)> { (3, 2), (3, 22), (2, 38), (12, 2), (15, 21), (22, 12) },
                    new HashSet<(int, int)> { (23, 1), (23, 25), (21, 38), (12, 39), (12, 11), (12, 32), (16, 29) }
                )
            }
        },
        { 'Q', new List<LetterPattern>
            {
                new LetterPattern('Q', 74, 43,
                    new HashSet<(int, int)> { (4, 30), (21, 3), (38, 30), (21, 56), (36, 70) },
                    new HashSet<(int, int)> { (1, 1), (41, 1), (1, 72), (21, 12), (21, 30), (21, 47), (21, 67), (12, 30), (30, 30) }
                )
            }
        },
        { 'R', new List<LetterPattern>
            {
                new LetterPattern('R', 41, 27,
                    new HashSet<(int, int)> { (2, 2), (2, 22), (2, 38), (10, 2), (10, 22), (21, 11), (17, 30), (22, 38) },
                    new HashSet<(int, int)> { (25, 1), (25, 21), (13, 38), (13, 11) }
                )
            }
        },
        { 'S', new List<LetterPattern>
            {
                new LetterPattern('S', 42, 26,
                    new HashSet<(int, int)> { (21, 3), (13, 1), (2, 10), (7, 18), (17, 22), (22, 30), (12, 39), (3, 38) },
                    new HashSet<(int, int)> { (1, 1), (1, 21), (1, 29), (12, 11), (12, 30), (24, 9), (24, 20), (24, 40) }
                )
            }
        },
        { 'T', new List<LetterPattern>
            {
                new LetterPattern('T', 41, 28,
                    new HashSet<(int, int)> { (2, 2), (14, 2), (25, 2), (14, 10), (14, 20), (14, 29), (14, 37) },
                    new HashSet<(int, int)> { (1, 20), (26, 20), (1, 39), (7, 39), (20, 39), (26, 39) }
                )
            }
        },
        { 'U', new List<LetterPattern>
            {
                new LetterPattern('U', 41, 27,
                    new HashSet<(int, int)> { (2, 2), (2, 20), (3, 30), (6, 35), (13, 39), (19, 35), (23, 30), (24, 20), (24, 1) },
                    new HashSet<(int, int)> { (1, 39), (25, 39), (9, 3), (13, 1), (17, 3), (13, 20) }
                )
            }
        },
        { 'V', new List<LetterPattern>
            {
                new LetterPattern('V', 41, 31,
                    new HashSet<(int, int)> { (3, 2), (27, 2), (15, 37), (9, 22), (21, 22) },
                    new HashSet<(int, int)> { (15, 1), (1, 20), (29, 20), (15, 22), (1, 28), (29, 28), (1, 39), (29, 39), (7, 36), (23, 36) }
                )
            }
        },
        { 'W', new List<LetterPattern>
            {
                new LetterPattern('W', 59, 49,
                    new HashSet<(int, int)> { (4, 7), (44, 7), (24, 22), (11, 55), (37, 55) },
                    new HashSet<(int, int)> { (24, 3), (24, 13), (24, 38), (24, 56), (2, 56), (45, 56) }
                )
            }
        },
        { 'X', new List<LetterPattern>
            {
                new LetterPattern('X', 59, 44,
                    new HashSet<(int, int)> { (5, 2), (37, 2), (12, 12), (31, 12), (22, 28), (12, 44), (31, 44), (5, 54), (38, 55) },
                    new HashSet<(int, int)> { (21, 1), (2, 28), (12, 28), (33, 28), (41, 28), (22, 55), (22, 13), (22, 44) }
                )
            }
        },
        { 'Y', new List<LetterPattern>
            {
                new LetterPattern('Y', 41, 31,
                    new HashSet<(int, int)> { (3, 1), (27, 1), (8, 11), (21, 11), (15, 22), (15, 30), (15, 39) },
                    new HashSet<(int, int)> { (15, 1), (15, 11), (1, 20), (29, 20), (9, 26), (21, 26), (1, 39), (29, 39) }
                )
            }
        },
        { 'Z', new List<LetterPattern>
            {
                new LetterPattern('Z', 41, 29,
                    new HashSet<(int, int)> { (3, 1), (14, 1), (24, 1), (19, 11), (13, 20), (3, 38), (14, 38), (26, 38) },
                    new HashSet<(int, int)> { (2, 20), (26, 20), (14, 9), (14, 31) }
                )
            }
        },
        { 'Æ', new List<LetterPattern>
            {
                new LetterPattern('Æ', 41, 33,
                    new HashSet<(int, int)> { (11, 1), (17, 1), (30, 1), (17, 19), (17, 38), (28, 19), (8, 12), (11, 25), (3, 37), (30, 38) },
                    new HashSet<(int, int)> { (1, 1), (10, 39), (31, 10), (31, 30), (12, 20) }
                )
            }
        },
        { 'Ø', new List<LetterPattern>
            {
                new LetterPattern('Ø', 45, 30,
                    new HashSet<(int, int)> { (15, 3), (15, 41), (1, 22), (28, 22), (3, 41), (15, 21), (26, 3) },
                    new HashSet<(int, int)> { (2, 2), (15, 10), (15, 34), (27, 42) }
                )
            }
        },
        { 'Å', new List<LetterPattern>
            {
                new LetterPattern('Å', 50, 31,
                    new HashSet<(int, int)> { (18, 2), (15, 11), (15, 34), (3, 46), (27, 46), (11, 8) },
                    new HashSet<(int, int)> { (1, 1), (29, 1), (15, 5), (1, 12), (29, 12), (1, 25), (15, 25), (29, 25), (15, 40), (15, 48) }
                )
            }
        },
        { 'Ä', new List<LetterPattern>
            {
                new LetterPattern('Ä', 50, 31,
                    new HashSet<(int, int)> { (10, 1), (20, 1), (15, 13), (15, 35), (2, 47), (27, 47), (6, 35), (22, 35) },
                    new HashSet<(int, int)> { (15, 1), (15, 28), (15, 45), (2, 25), (27, 25), (2, 1), (27, 1), (11, 7), (19, 7) }
                )
            }
        },
        { 'Ö', new List<LetterPattern>
            {
                new LetterPattern('Ö', 111, 64,
                    new HashSet<(int, int)> { (20, 5), (43, 5), (31, 24), (5, 64), (58, 64), (31, 106) },
                    new HashSet<(int, int)> { (32, 5), (3, 3), (60, 3), (3, 107), (60, 107), (32, 65) }
                )
            }
        },
        { 'Ü', new List<LetterPattern>
            {
                new LetterPattern('Ü', 111, 58,
                    new HashSet<(int, int)> { (17, 5), (40, 5), (5, 28), (5, 77), (52, 28), (52, 77), (28, 106) },
                    new HashSet<(int, int)> { (29, 5), (5, 5), (52, 5), (3, 107), (54, 107), (28, 18), (28, 54), (28, 90) }
                )
            }
        }
    };
  }
}
