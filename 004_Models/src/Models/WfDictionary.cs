/*
 * Lists the selectable dictionaries as enum values; Unselected comes first, so a new WfDictionary
 * field defaults to it.
 */
namespace Models.Models
{
    public enum WfDictionary
    {
        Unselected,
        Danish,
        English_SOWPODS,
        English_USA_TWL,
        Finish,
        French,
        Dutch,
        Norwegian_Bok,
        Norwegian_Ny,
        Portugese,
        Spanish,
        Swedish_AllForms,
        Swedish_Groundform,
        German,
        ENABLE
    }
}
