/*
 * Declares async email sending with an optional attachment path, and building device info text
 * from an IAppConfig and a WfDictionary.
 */
namespace Models.Interfaces;
using System.Threading.Tasks;

public interface IMailSenderService
{
    Task SendEmailAsync(string subject, string body, List<string> to, string attachmentPath = null);
    string GetDeviceInfoTxt(IAppConfig appConfig, Models.WfDictionary wfDictionary);
}
