/*
 * Two states for a word: Trying is first, so it is the default, then Played.
 */
namespace Models.Models
{
    public enum WordStatus
    {
        Trying,
        Played
    }
}
