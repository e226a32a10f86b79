/*
 * Maps a WfDictionary value to per-language data: a letter set, an extended letter set with
 * letters from other languages added, a three-letter language code, whether the language uses
 * umlauts, and the points of a tile. All methods are static and keep no state. Each picks its
 * result with a switch on the dictionary and falls back to a default arm for values it does not
 * name. GetCharacterWhiteListForOcr builds on GetCharacterWhiteList. GetTileLetterPoints also
 * takes a SolverApp, which changes some letter values in the English, French and Dutch tables.
 */
using Models.Models;

namespace Models.StaticData;
public static class WordfeudDictionaryHelper
{
    public static string GetCharacterBlackList(WfDictionary wfDictionary)
    {
        return wfDictionary switch
        {
            WfDictionary.Danish => "",
            WfDictionary.English_SOWPODS => "",
            _ => "",
        };
    }

    public static string GetTesseractLanguage(WfDictionary wfDictionary)
    {
        // Returns "dan" for Danish and both Norwegian forms, "swe" for Finish and both Swedish
        // forms, and "eng" for the English lists, French, Dutch and every other value; German,
        // Spanish and Portugese reach "eng" through the discard arm. Example: Norwegian_Ny gives
        // "dan".
        return wfDictionary switch
        {
            WfDictionary.Danish or WfDictionary.Norwegian_Bok or WfDictionary.Norwegian_Ny => "dan",
            WfDictionary.English_SOWPODS or WfDictionary.English_USA_TWL or WfDictionary.French or WfDictionary.Dutch or WfDictionary.ENABLE => "eng",
            WfDictionary.Finish or WfDictionary.Swedish_AllForms or WfDictionary.Swedish_Groundform => "swe",
            _ => "eng",
        };
    }

    /// <summary>
    /// Returns the dictionary's own upper-case letter set as one string. English_SOWPODS,
    /// English_USA_TWL and ENABLE share one set, the Norwegian forms share one, and the Swedish
    /// forms share one. Any value not named gets plain A to Z. GetCharacterWhiteListForOcr appends
    /// to this result, so a change here also changes its output.
    /// </summary>
    public static string GetCharacterWhiteList(WfDictionary wfDictionary)
    {
        return wfDictionary switch
        {
            WfDictionary.Danish => "EANRTIOSDLGUMBHFVPKJÆØÅCXYZ",
            WfDictionary.Dutch => "EANROTSILDMGUBHFVKJCPWZXYQ",
            WfDictionary.English_SOWPODS or WfDictionary.English_USA_TWL or WfDictionary.ENABLE => "EAIORNSTLUDGMPBCFHVWYKJXQZ",
            WfDictionary.Finish => "AITNESKLOÄUMPRVYJHBCDFGÖ",
            WfDictionary.French => "EAINORSTULDGMBCFHPVJKQXZWY",
            WfDictionary.German => "ENRISTULDGOMAHKBUVFZÄÖÜCPJWXYQ",
            WfDictionary.Norwegian_Bok or WfDictionary.Norwegian_Ny => "EANRISTOLDUGBFHMPVKJÆØÅCWYZQX",
            WfDictionary.Portugese => "AEOSRINDUTCPLMGHFVBJXZÇQ",
            WfDictionary.Spanish => "EAOSRNILDTUCPGBHFVJZMÑXYQKWLLCHRR",
            WfDictionary.Swedish_AllForms or WfDictionary.Swedish_Groundform => "EANRTSILDGOMUKFHBVPCJYXZÅÄÖ",
            _ => "ABCDEFGHIJKLMNOPQRSTUVWXYZ"
        };
    }

    /// <summary>
    /// True only for Finish, German and the two Swedish forms, which are exactly the dictionaries
    /// whose letter sets above include both Ä and Ö.
    /// </summary>
    public static bool UseUmlauts(WfDictionary wfDictionary) => wfDictionary is WfDictionary.Finish or WfDictionary.German or WfDictionary.Swedish_Groundform or WfDictionary.Swedish_AllForms;

    /// <summary>
    /// Appends a per-dictionary string of extra letters to the GetCharacterWhiteList result, so the
    /// output also holds letters the dictionary itself does not use. In every arm the appended
    /// letters are absent from the base set, so the join never repeats a letter. The arms group
    /// dictionaries the same way as the base list.
    /// </summary>
    public static string GetCharacterWhiteListForOcr(WfDictionary wfDictionary)
    {
        var characterWhitelist = GetCharacterWhiteList(wfDictionary);

        var foreignWhitelistChars = "";

        switch (wfDictionary)
        {
            // The Danish set lacks W and Q, so they are added here along with Ä, Ö and Ü.
            case WfDictionary.Danish:
                foreignWhitelistChars = "WQÄÖÜ";
                break;
            case WfDictionary.Dutch:
                foreignWhitelistChars = "ÆØÅÄÖÜ";
                break;
            case WfDictionary.English_SOWPODS or WfDictionary.English_USA_TWL or WfDictionary.ENABLE:
                foreignWhitelistChars = "ÆØÅÄÖÜ";
                break;
            // Finish already has Ä and Ö, so it adds Q, Æ, Ø, Å and Ü.
            case WfDictionary.Finish:
                foreignWhitelistChars = "QÆØÅÜ";
                break;
            case WfDictionary.French:
                foreignWhitelistChars = "ÆØÅÄÖÜ";
                break;
            // German already lists Ä, Ö and Ü, so only Æ, Ø and Å are added.
            case WfDictionary.German:
                foreignWhitelistChars = "ÆØÅ";
                break;
            // The Norwegian set already has Æ, Ø, Å, W and Q, so only Ä, Ö and Ü are added.
            case WfDictionary.Norwegian_Bok or WfDictionary.Norwegian_Ny:
                foreignWhitelistChars = "ÄÖÜ";
                break;
            case WfDictionary.Portugese:
                foreignWhitelistChars = "ÆØÅÄÖÜ";
                break;
            case WfDictionary.Spanish:
                foreignWhitelistChars = "ÆØÅÄÖÜ";
                break;
            // Swedish already has Å, Ä and Ö, so it adds W, Q, Æ, Ø and Ü.
            case WfDictionary.Swedish_AllForms or WfDictionary.Swedish_Groundform:
                foreignWhitelistChars = "WQÆØÜ";
                break;
            // Any value without an arm, like the default in GetCharacterWhiteList, gets Æ, Ø, Å,
            // Ä, Ö and Ü after plain A to Z.
            default:
                foreignWhitelistChars = "ÆØÅÄÖÜ";
                break;
        }
        // Plain concatenation keeps the base letters first; for example, German yields its own
        // list followed by "ÆØÅ".
        return characterWhitelist + foreignWhitelistChars;
    }

    /// <summary>
    /// Returns the points of one tile string for the given dictionary by matching the exact
    /// upper-case string. A lower-case letter, a multi-letter string, a "*" tile or any letter
    /// missing from the table scores 0, and a null tile returns 0 before any lookup. solverApp is
    /// only read for some letters in the English, French and Dutch tables. Dictionaries without a
    /// case in the outer switch, Portugese and Spanish among them, reach the final return and score
    /// 0 for every tile.
    /// </summary>
    public static int GetTileLetterPoints(string tile, WfDictionary wfDictionary, SolverApp solverApp)
    {
        if (tile == null) return 0;

        //https://tilelayouts.com/wordfeud/
        switch (wfDictionary)
        {
            //https://tilelayouts.com/wordfeud/danish/
            case WfDictionary.Danish:
                // Danish values run from 1 to 9 with no 10-point letter; Z is highest at 9, and Å,
                // Æ and Ø score 4 like H. Each inner switch returns on every branch, as C# allows
                // no fall-through, so control never reaches the next dictionary's case.
                switch (tile)
                {
                    case "A":
                    case "E":
                    case "R":
                    case "N":
                        return 1;
                    case "D":
                    case "L":
                    case "S":
                    case "T":
                    case "O":
                        return 2;
                    case "B":
                    case "F":
                    case "G":
                    case "I":
                    case "K":
                    case "U":
                        return 3;
                    case "H":
                    case "J":
                    case "M":
                    case "P":
                    case "V":
                    case "Y":
                    case "Å":
                    case "Æ":
                    case "Ø":
                        return 4;
                    case "C":
                    case "X":
                        return 8;
                    case "Z":
                        return 9;
                    default:
                        return 0;
                }
            //https://tilelayouts.com/wordfeud/enable/
            case WfDictionary.ENABLE:
                // ENABLE ignores solverApp and uses one table for every app, with J, Q and Z at 10
                // and X at 8. L and N score 2 here but 1 in the shared table for English_SOWPODS
                // and English_USA_TWL.
                switch (tile)
                {
                    case "A":
                    case "E":
                    case "I":
                    case "O":
                    case "R":
                    case "S":
                    case "T":
                        return 1;
                    case "D":
                    case "L":
                    case "N":
                    case "U":
                        return 2;
                    case "G":
                    case "H":
                    case "Y":
                        return 3;
                    case "B":
                    case "C":
                    case "F":
                    case "M":
                    case "P":
                    case "W":
                        return 4;
                    case "K":
                    case "V":
                        return 5;
                    case "X":
                        return 8;
                    case "J":
                    case "Q":
                    case "Z":
                        return 10;
                    default:
                        return 0;
                }
            //https://tilelayouts.com/wordfeud/english-sopwods/
            case WfDictionary.English_SOWPODS or WfDictionary.English_USA_TWL:
                // Both English lists share this table. Four letters change for
                // SolverApp.ScrabbleGo: U, G and P each drop by one, and J drops from 10 to 8.
                // Example: "G" gives 2 for ScrabbleGo and 3 for any other app.
                switch (tile)
                {
                    case "A":
                    case "E":
                    case "I":
                    case "L":
                    case "N":
                    case "O":
                    case "R":
                    case "S":
                    case "T":
                        return 1;
                    case "D":
                        return 2;
                    case "U":
                        if (solverApp == SolverApp.ScrabbleGo) return 1;
                        return 2;
                    case "G":
                        if (solverApp == SolverApp.ScrabbleGo) return 2;
                        return 3;
                    case "M":
                        return 3;
                    case "P":
                        if (solverApp == SolverApp.ScrabbleGo) return 3;
                        return 4;
                    case "B":
                    case "C":
                    case "F":
                    case "H":
                    case "V":
                    case "W":
                    case "Y":
                        return 4;
                    case "K":
                        return 5;
                    case "X":
                        return 8;
                    case "J":
                        if (solverApp == SolverApp.ScrabbleGo) return 8;
                        else return 10;
                    case "Q":
                    case "Z":
                        return 10;
                    default:
                        return 0;
                }
            //https://tilelayouts.com/wordfeud/finnish/
            case WfDictionary.Finish:
                // Finnish scores Ä at 2, Ö at 7 and D at 6, with C alone at the top value of 10;
                // letters outside this table, such as X or Z, score 0.
                switch (tile)
                {
                    case "A":
                    case "E":
                    case "I":
                    case "N":
                    case "S":
                    case "T":
                        return 1;
                    case "L":
                    case "O":
                    case "Ä":
                        return 2;
                    case "K":
                    case "M":
                    case "U":
                        return 3;
                    case "H":
                    case "J":
                    case "P":
                    case "R":
                    case "V":
                    case "Y":
                        return 4;
                    case "D":
                        return 6;
                    case "Ö":
                        return 7;
                    case "B":
                    case "F":
                    case "G":
                        return 8;
                    case "C":
                        return 10;
                    default:
                        return 0;
                }
            //https://tilelayouts.com/wordfeud/french/
            case WfDictionary.French:
                // French changes two letters for ScrabbleGo, L from 2 to 1 and V from 5 to 4,
                // while K, W, X, Y and Z all sit at 10.
                switch (tile)
                {
                    case "A":
                    case "E":
                    case "I":
                    case "N":
                    case "O":
                    case "R":
                    case "S":
                    case "T":
                    case "U":
                        return 1;
                    case "L":
                        if (solverApp == SolverApp.ScrabbleGo) return 1;
                        return 2;
                    case "D":
                    case "G":
                    case "M":
                        return 2;
                    case "B":
                    case "C":
                    case "P":
                        return 3;
                    case "F":
                    case "H":
                        return 4;
                    case "V":
                        if (solverApp == SolverApp.ScrabbleGo) return 4;
                        return 5;
                    case "J":
                    case "Q":
                        return 8;
                    case "K":
                    case "W":
                    case "X":
                    case "Y":
                    case "Z":
                        return 10;
                    default:
                        return 0;
                }
            // Dutch ScrabbleGo values differ both ways: U rises to 4 while I, B and P drop.
            case WfDictionary.Dutch:
                // Example: "P" returns 3 with SolverApp.ScrabbleGo and 4 with any other app; Q is
                // the only 10-point letter.
                switch (tile)
                {
                    case "A":
                    case "E":
                    case "N":
                    case "O":
                        return 1;
                    case "I":
                        if (solverApp == SolverApp.ScrabbleGo) return 1;
                        return 2;
                    case "D":
                    case "R":
                    case "S":
                    case "T":
                        return 2;
                    case "U":
                        if (solverApp == SolverApp.ScrabbleGo) return 4;
                        return 2;
                    case "G":
                    case "K":
                    case "L":
                    case "M":
                        return 3;
                    case "B":
                        if (solverApp == SolverApp.ScrabbleGo) return 3;
                        return 4;
                    case "P":
                        if (solverApp == SolverApp.ScrabbleGo) return 3;
                        return 4;
                    case "F":
                    case "H":
                    case "J":
                    case "V":
                        return 4;
                    case "C":
                    case "W":
                    case "Z":
                        return 5;
                    case "X":
                    case "Y":
                        return 8;
                    case "Q":
                        return 10;
                    default:
                        return 0;
                }
            //https://tilelayouts.com/wordfeud/norwegian/
            case WfDictionary.Norwegian_Bok or WfDictionary.Norwegian_Ny:
                // Both Norwegian forms share this table, where D scores 1, Å and Ø score 4, Y and
                // Æ score 8, and C and W top it at 10.
                switch (tile)
                {
                    case "A":
                    case "D":
                    case "E":
                    case "N":
                    case "R":
                    case "S":
                    case "T":
                        return 1;
                    case "F":
                    case "I":
                    case "L":
                    case "M":
                        return 2;
                    case "H":
                    case "K":
                    case "O":
                        return 3;
                    case "B":
                    case "G":
                    case "J":
                    case "P":
                    case "U":
                    case "Å":
                    case "Ø":
                        return 4;
                    case "V":
                        return 5;
                    case "Y":
                    case "Æ":
                        return 8;
                    case "C":
                    case "W":
                        return 10;
                    default:
                        return 0;
                }
            //https://tilelayouts.com/wordfeud/swedish/
            case WfDictionary.Swedish_AllForms or WfDictionary.Swedish_Groundform:
                // Both Swedish forms share this table; Ä, Å and Ö score 4, J and Y score 7, and
                // the maximum is 8 for C, X and Z.
                switch (tile)
                {
                    case "A":
                    case "D":
                    case "E":
                    case "I":
                    case "N":
                    case "R":
                    case "S":
                    case "T":
                        return 1;
                    case "G":
                    case "L":
                    case "O":
                        return 2;
                    case "B":
                    case "F":
                    case "H":
                    case "K":
                    case "M":
                    case "V":
                        return 3;
                    case "P":
                    case "U":
                    case "Ä":
                    case "Å":
                    case "Ö":
                        return 4;
                    case "J":
                    case "Y":
                        return 7;
                    case "C":
                    case "X":
                    case "Z":
                        return 8;
                    default:
                        return 0;
                }
            //https://tilelayouts.com/wordfeud/german/
            case WfDictionary.German:
                // German scores Ä and Ü at 6 and Ö at 8, with Q and Y at 10; this table does not
                // depend on solverApp.
                switch (tile)
                {
                    case "A":
                    case "D":
                    case "E":
                    case "I":
                    case "N":
                    case "R":
                    case "S":
                    case "T":
                    case "U":
                        return 1;
                    case "G":
                    case "H":
                    case "L":
                    case "O":
                        return 2;
                    case "B":
                    case "M":
                    case "W":
                    case "Z":
                        return 3;
                    case "C":
                    case "F":
                    case "K":
                        return 4;
                    case "P":
                        return 5;
                    case "J":
                    case "V":
                    case "Ä":
                    case "Ü":
                        return 6;
                    case "X":
                    case "Ö":
                        return 8;
                    case "Q":
                    case "Y":
                        return 10;
                    default:
                        return 0;
                }
        }
        // Reached only by dictionaries without a case above, because every inner switch returns on
        // all paths.
        return 0;
    }
}
