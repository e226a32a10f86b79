/*
 * Declares an empty record that carries no data; the type alone is the signal.
 */
namespace MauiServices.Messages
{
    public record AppResumedMessage;

}
