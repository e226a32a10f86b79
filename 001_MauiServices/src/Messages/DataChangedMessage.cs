/*
 * Declares two message types on the CommunityToolkit ValueChangedMessage base, one carrying a bool
 * and one a string, each passing its value straight to the base constructor.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MauiServices.Messages
{
    public class DeletePicChangedMessage : ValueChangedMessage<bool>
    {
        public DeletePicChangedMessage(bool value)
            : base(value)
        {
        }
    }
    public class DictionaryChangedMessage : ValueChangedMessage<string>
    {
        public DictionaryChangedMessage(string value)
            : base(value)
        {
        }
    }
}
