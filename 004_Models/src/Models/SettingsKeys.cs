/*
 * Keys under which ISettingsService stores each setting, counter and purchase flag.
 */
using Models.StaticData;

namespace Models.Models;
public enum SettingsKeys
{
    UseBlanks,
    Dictionary,
    ProLifeTimeBought,
    ProMontSubBought,
    Keys,
    DeletePic,
    RowsAndColumns,
    TotalSolvedBoards,
    HasReviewedApp,
    AskForReviewCounter
}
