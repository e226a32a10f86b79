using System.Collections.Generic;
using Models.Models;

namespace ServicesWFS8.StaticData
{
    public static class LetterPatterns_ScrabbleGO
    {
        // Contains a pattern for each letter that can be created by placing a circle on each of the points.
        public static readonly Dictionary<char, List<LetterPattern>> letterPatterns = new Dictionary<char, List<LetterPattern>>() {
      { 'A', new List<LetterPattern>{
        new LetterPattern('A', 35, 35, new HashSet<(int, int)>{ (17, 2), (15, 4), (17, 4), (19, 4), (17, 24), (4, 31), (29, 31) },
          new HashSet<(int, int)>{ (3, 4), (30, 4), (17, 17), (17, 32) })
      } },
      { 'B', new List<LetterPattern>{
        new LetterPattern('B', 35, 29, new HashSet<(int, int)>{ (3, 4), (3, 17), (3, 30), (13, 3), (12, 17), (22, 8), (24, 26), (14, 31) }, // 3 circles in left part, 5 circles in bottom part
          new HashSet<(int, int)>{ (13, 11), (14, 24), (27, 15), (27, 1), (28, 34) }) // 2 holes in left part, 3 holes in bottom part 
      } },
      { 'C', new List<LetterPattern>{
        new LetterPattern('C', 36, 30, new HashSet<(int, int)>{ (4, 19), (17, 3), (17, 32), (25, 29), (25, 6) },
          new HashSet<(int, int)>{ (17, 20), (23, 20), (29, 20), (29, 35), (1, 34), (1, 1) })
      } },
      { 'D', new List<LetterPattern>{
        new LetterPattern('D', 35, 31, new HashSet<(int, int)>{ (4, 3), (4, 19), (4, 30), (23, 7), (23, 27), (27, 17) },
          new HashSet<(int, int)>{ (15, 17), (28, 2), (28, 32) }) // 1 hole in left part, 2 holes in right part 
      } },
      { 'E', new List<LetterPattern>{ new LetterPattern('E', 35, 25, new HashSet<(int, int)>{ (4, 3), (14, 3), (20, 3), (20, 17), (4, 17), (14, 17), (4, 30), (12, 30), (20, 30), (4, 22) }, // 7 circles in left part, 3 circles in bottom part
          new HashSet<(int, int)>{ (14, 10), (14, 24), (21, 24), (21, 10) })  // 3 holes in left part, 1 hole in bottom part 
      } },
      { 'F', new List<LetterPattern>{ new LetterPattern('F', 36, 26, new HashSet<(int, int)>{ (4, 3), (4, 19), (4, 33), (14, 19), (23, 3) }, // 4 circles in left part, 1 circles in bottom part
          new HashSet<(int, int)>{ (13, 11), (13, 25), (13, 33), (23, 11), (23, 33) })  // 3 holes in left part, 2 holes in bottom part
      } },
      { 'G', new List<LetterPattern>{
        new LetterPattern('G', 36, 31, new HashSet<(int, int)>{ (4, 18), (18, 3), (17, 32), (20, 19), (28, 19), (25, 6) }, // 2 circles in left part, 2 circles in right part, 2 circles in bottom right
          new HashSet<(int, int)>{ (1, 1), (1, 32), (17, 11), (19, 25), (29, 34), (28, 12), (29, 1) }) // 2 holes in left part, 5 holes in right part
      } },
      { 'H', new List<LetterPattern>{ new LetterPattern('H', 35, 28, new HashSet<(int, int)>{ (4, 4), (4, 19), (4, 32), (14, 18), (24, 4), (24, 19), (24, 32) },
          new HashSet<(int, int)>{ (14, 4), (14, 32) })
      } },
      { 'I' , new List<LetterPattern> {
        new LetterPattern('I', 35, 8, new HashSet<(int, int)>{ (2, 2), (2, 9), (2, 17), (2, 26), (2, 32), (4, 2), (4, 9), (4, 17), (4, 26), (4, 32), (6, 2), (6, 9), (6, 17), (6, 26), (6, 32) }, // 15 circles
          new HashSet<(int,int)>{}) // no holes
      } },
      { 'J', new List<LetterPattern> {
        new LetterPattern('J', 35, 22, new HashSet<(int, int)>{ (4, 27), (11, 31), (18, 5), (18, 22) }, // 1 circle in left part, 1 circle in bottom part, 2 circles in right part
          new HashSet<(int, int)>{ (2, 5), (2, 18), (10, 5), (10, 18) }) // 2 holes in left part, 2 holes in right part
      } },
      { 'K', new List<LetterPattern> {
        new LetterPattern('K', 35, 30, new HashSet<(int, int)>{ (3, 3), (3, 18), (3, 32), (12, 15), (22, 3), (24, 31) }, // 4 circles in left part, 2 circles in right part
          new HashSet<(int, int)>{ (12, 4), (16, 32), (23, 14), (28, 17) }) // 2 hole in left part, 2 holes in right part
      } },
      { 'L', new List<LetterPattern> {
        new LetterPattern('L', 35, 24, new HashSet<(int, int)>{ (4, 3), (4, 17), (4, 31), (13, 31), (21, 31) }, // 4 circles in left part, 1 circle in bottom part
          new HashSet<(int, int)>{ (13, 17), (21, 17), (13, 3), (21, 3) }) // 2 holes in left part, 2 holes in bottom part
      } },
      { 'M', new List<LetterPattern> {
        new LetterPattern('M', 35, 33, new HashSet<(int, int)>{ (4, 4), (3, 18), (3, 32), (29, 4), (29, 18), (29, 30), (16, 23), (16, 18) }, // 7 circles in left part, 1 circle in right part
          new HashSet<(int, int)>{ (10, 33), (23, 33), (16, 4), (16, 9) }) // 2 holes in left part, 2 holes in right part
      } },
      { 'N', new List<LetterPattern> {
        new LetterPattern('N', 35, 30, new HashSet<(int, int)>{ (3, 4), (3, 18), (3, 32), (26, 4), (26, 18), (26, 32), (10, 10), (15, 18), (21, 27) },
          new HashSet<(int, int)>{ (15, 4), (15, 32) })
      } },
      { 'O', new List<LetterPattern> {
        new LetterPattern('O', 36, 35, new HashSet<(int, int)>{ (4, 19), (17, 3), (17, 33), (32, 19), (31, 14) }, // 1 circle on left, 1 circle top, 1 circle on bottom, 2 circles right
          new HashSet<(int, int)>{ (2, 2), (2, 34), (33, 2), (31, 32), (18, 19), (23, 20) }) // 2 holes in left part, 1 hole in top part, 1 hole in bottom part, 2 holes in right part
      } },
      { 'P', new List<LetterPattern> {
        new LetterPattern('P', 35, 26, new HashSet<(int, int)>{ (3, 3), (3, 18), (3, 31), (14, 3), (14, 20), (22, 12)}, // 5 circles in left part, 1 circle in bottom part
          new HashSet<(int, int)>{ (14, 12), (14, 33), (18, 27), (23, 32) }) // 1 hole in left part, 3 holes in right part
      } },

      { 'Q', new List<LetterPattern> {
        new LetterPattern('Q', 36, 35, new HashSet<(int, int)>{ (3, 18), (17, 3), (32, 17), (21, 22), (30, 31), (17, 32), (30, 12) }, // 2 circle on left, 1 circle top, 3 circles  bottom, 1 circle right
          new HashSet<(int, int)>{ (16, 17), (1, 1), (33, 1), (1, 34)}) // 1 hole in left part, 3 holes in right part
      } },
      { 'R', new List<LetterPattern> {
        new LetterPattern('R', 36, 28, new HashSet<(int, int)>{ (3, 3), (4, 20), (4, 34), (16, 3), (16, 20), (23, 12), (23, 32)}, // 5 circles in left part, 2 circle in right part
          new HashSet<(int, int)>{ (15, 12), (13, 29), (15, 34), (26, 24) })
      } },
      { 'S', new List<LetterPattern> {
        new LetterPattern('S', 35, 27, new HashSet<(int, int)>{ (21, 5), (13, 4), (5, 10), (15, 18), (16, 31), (5, 29), (22, 24) }, // 2 circles top, 1 circle left, 2 circles right, 2 circles bottom
          new HashSet<(int, int)>{ (15, 10), (25, 14), (3, 21), (14, 24) }) // 3 holes on left part, 1 hole right part
      } },
      { 'T', new List<LetterPattern> {
        new LetterPattern('T', 35, 28, new HashSet<(int, int)>{ (3, 3), (13, 3), (24, 3), (13, 19), (13, 32)}, // 3 circles top, 2 circles bottom
          new HashSet<(int, int)>{ (3, 19), (24, 19), (3, 32), (24, 32) }) // 2 hole top, 2 holes bottom
      } },
      { 'U', new List<LetterPattern> {
        new LetterPattern('U', 35, 30, new HashSet<(int, int)>{ (4, 3), (4, 18), (5, 28), (15, 29), (25, 28), (26, 17), (26, 3) },
          new HashSet<(int, int)>{ (28, 32), (15, 3), (15, 18), (18, 22) }) // 1 hole left, 2 holes right, 1 hole bottom
      } },
      { 'V', new List<LetterPattern> {
        new LetterPattern('V', 34, 33, new HashSet<(int, int)>{ (5, 3), (27, 3), (10, 16), (22, 16), (16, 31) }, // 2 circles left, 2 circles right, 1 circle bottom
          new HashSet<(int, int)>{ (16, 3), (16, 17), (5, 28), (27, 28)}) // 2 holes left, 2 holes right
      } },
      { 'W', new List<LetterPattern> {
        new LetterPattern('W', 34, 52, new HashSet<(int, int)>{ (4, 5), (25, 6), (45, 5), (14, 32), (36, 32)},
          new HashSet<(int, int)>{ (14, 3), (36, 3), (2, 32), (25, 32), (46, 32) }) // 2 holes top, 3 hole bottom
      } },
      { 'X', new List<LetterPattern> {
        new LetterPattern('X', 35, 32, new HashSet<(int, int)>{ (6, 3), (25, 3), (16, 17), (4, 32), (26, 32) }, // 2 circle left, 2 circles right, 1 circle bottom
          new HashSet<(int, int)>{ (3, 17), (29, 17), (16, 3), (16, 32) }) // 2 holes left, 2 holes right
      } },
      { 'Y', new List<LetterPattern> {
        new LetterPattern('Y', 36, 34, new HashSet<(int, int)>{ (5, 3), (28, 3), (16, 17), (16, 30)}, // 2 circles top, 2 circles bottom
          new HashSet<(int, int)>{ (16, 3), (3, 18), (30, 18), (9, 24), (24, 24), (3, 30), (30, 30) }) // 1 hole top, 6 holes bottom
      } },
      { 'Z', new List<LetterPattern> {
        new LetterPattern('Z', 35, 28, new HashSet<(int, int)>{ (6, 3), (16, 3), (25, 3), (13, 18), (3, 31), (25, 31), (15, 31) }, // 3 circle left, 3 circles bottom, 1 circle right
          new HashSet<(int, int)>{ (3, 18), (25, 18) })
      } },
      { 'Æ', new List<LetterPattern> {
        new LetterPattern('Æ', 41, 33, new HashSet<(int, int)>{ (11, 1), (17, 1), (30, 1), (17, 19), (17, 38), (28, 19), (8, 12), (11, 25), (3, 37), (30, 38) },
          new HashSet<(int, int)>{ (1, 1), (10, 39), (31, 10), (31, 30), (12, 20) })
      } },
      { 'Ø', new List<LetterPattern> {
        new LetterPattern('Ø', 45, 30, new HashSet<(int,int) >{ (15, 3), (15, 41), (1, 22), (28, 22), (3, 41), (15, 21), (26, 3) },
          new HashSet<(int,int)>{ (2, 2), (15, 10), (15, 34), (27, 42) })
      } },
      { 'Å', new List<LetterPattern> {
        new LetterPattern('Å', 50, 31, new HashSet<(int,int)>{ (18, 2), (15, 11), (15, 34), (3, 46), (27, 46), (11, 8) },
          new HashSet<(int,int)>{ (1, 1), (29, 1), (15, 5), (1, 12), (29, 12), (1, 25), (15, 25), (29, 25), (15, 40), (15, 48) })
      } },
      { 'Ä', new List<LetterPattern> {
        new LetterPattern('Ä', 50, 31, new HashSet<(int,int) >{ (10, 1), (20, 1), (15, 13), (15, 35), (2, 47), (27, 47), (6, 35), (22, 35) },
          new HashSet<(int,int)>{ (15, 1), (15, 28), (15, 45), (2, 25), (27, 25), (2, 1), (27, 1), (11, 7), (19, 7) })
      } },
        { 'Ö', new List<LetterPattern> {
        new LetterPattern('Ö', 111, 64, new HashSet<(int,int) >{ (20, 5), (43, 5), (31, 24), (5, 64),  (58, 64), (31, 106) },
          new HashSet<(int,int)>{ (32, 5), (3, 3), (60, 3), (3, 107), (60, 107), (32, 65) })
      } },
        { 'Ü', new List<LetterPattern> {
        new LetterPattern('Ü', 111, 58, new HashSet<(int,int) >{ (17, 5), (40, 5), (5, 28), (5, 77),  (52, 28), (52, 77), (28, 106) },
          new HashSet<(int,int)>{ (29, 5), (5, 5), (52, 5), (3, 107), (54, 107), (28, 18), (28, 54), (28, 90) })
      } },
    };
    }
}
