/*
 * Cell kinds; Solution scores DL, TL, QL and DW, TW, QW as 2x, 3x, 4x.
 */
namespace Models.Models;

public enum CellTypeEnm
{
    Unknown,
    Letter,
    Empty,
    TL,
    DL,
    TW,
    DW,
    Blank,
    QL,
    QW,
    CenterStartStar,
    MarketingWordfeudCenterPosition,


}
