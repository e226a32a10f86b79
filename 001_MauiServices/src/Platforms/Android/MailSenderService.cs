/*
 * Sends email through the .NET MAUI Email API and builds a device-info text by delegating to
 * DeviceInfoService.
 */
using Android;
using Android.Content;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Provider;
using Plugin.InAppBilling;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices;
using Models;
using Models.Interfaces;
using Models.Models;
using MauiServices.Services;

namespace MauiServices.Platforms.Android
{
    /// <summary>
    /// Opens the platform mail composer; failures are passed on to the caller.
    /// </summary>
    public class MailSenderService : IMailSenderService
    {
        /// <summary>
        /// When the device cannot compose mail the method returns without doing anything or
        /// signalling it, so callers cannot tell a skipped send from a shown composer. The message
        /// is plain text and uses the recipient list as given.
        /// </summary>
        public async Task SendEmailAsync(string subject, string body, List<string> to, string? attachmentPath = null)
        {
            try
            {
                if (Email.Default.IsComposeSupported)
                {
                    var message = new EmailMessage
                    {
                        Subject = subject,
                        Body = body,
                        BodyFormat = EmailBodyFormat.PlainText,
                        To = to
                    };

                    // The attachment is added only for a non-empty path that exists on disk;
                    // otherwise the mail goes out without it and no error is raised.
                    if (!string.IsNullOrEmpty(attachmentPath))
                    {
                        if (File.Exists(attachmentPath))
                        {
                            message.Attachments.Add(new EmailAttachment(attachmentPath));
                        }
                    }

                    await Email.Default.ComposeAsync(message);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Passes both arguments straight to the static DeviceInfoService helper; this instance
        /// adds no state.
        /// </summary>
        public string GetDeviceInfoTxt(IAppConfig appConfig, WfDictionary wfDictionary)
        {
            return DeviceInfoService.GetDeviceInfoTxt(appConfig, wfDictionary);
        }

    }
}
