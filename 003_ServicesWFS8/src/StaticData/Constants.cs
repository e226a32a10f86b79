/*
 * Holds the six bonus-square codes DL, TL, DW, TW, QL and QW in one shared array.
 */
namespace ServicesWFS8.StaticData
{
    public static class Constants
    {
        public static readonly string[] BonusTiles = { "DL", "TL", "DW", "TW", "QL", "QW" };
    }
}
