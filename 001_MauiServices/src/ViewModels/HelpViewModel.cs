/*
 * Supplies the help screen with platform-specific and formatted resource strings, and sends a
 * support email. The text properties are recomputed from IAppResources on every read, so they
 * reflect whatever the resources return at that moment. SendSupportEmailAsync reads the selected
 * dictionary setting and builds a message body around the device details. It then takes the path
 * of the most recent camera-roll screenshot and passes subject, body, recipient and attachment to
 * the mail sender.
 */
using Microsoft.Maui.Devices;
using Models.Interfaces;
using Models.Models;

namespace MauiServices.ViewModels;

public class HelpViewModel(
    ICameraRollService cameraRollService,
    IAppResources appResources,
    IMailSenderService mailSenderService,
    IAppConfig appConfig,
    ISettingsService settingsService) : BaseViewModel()
{
    public readonly ICameraRollService CameraRollService = cameraRollService;
    private readonly IAppResources _appResources = appResources;
    private readonly IMailSenderService _mailSenderService = mailSenderService;
    private readonly IAppConfig _appConfig = appConfig;
    private readonly ISettingsService _settingsService = settingsService;

    /// <summary>
    /// Picks the screenshot instruction for the running platform. On any platform other than iOS,
    /// Android and WinUI, for example Mac Catalyst, the result is an empty string.
    /// </summary>
    public string HelpScreenshot =>
        DeviceInfo.Platform switch
        {
            DevicePlatform p when p == DevicePlatform.iOS => _appResources.HelpScreenshotInstruction_iPhone,
            DevicePlatform p when p == DevicePlatform.Android => _appResources.HelpScreenshotInstruction_Android,
            DevicePlatform p when p == DevicePlatform.WinUI => _appResources.HelpScreenshotInstruction_Windows,
            _ => string.Empty
        };

    public string Help12Formatted =>
        string.Format(_appResources.Help12, _appResources.Game);

    public string Help22Formatted =>
        string.Format(_appResources.Help22, _appResources.GameSolver);

    public string Help23TitleFormatted =>
        string.Format(_appResources.Help23_Title, _appResources.importBtn);

    public string Help23Formatted =>
        string.Format(_appResources.Help23, _appResources.importBtn);

    public string Help32Formatted =>
        string.Format(_appResources.Help32, _appResources.GameSolver);

    public string Help42TitleFormatted =>
        string.Format(_appResources.Help42_Title, _appResources.Game);

    /// <summary>
    /// The resource text receives the button label as {0} and the game name as {1}, following the
    /// argument order.
    /// </summary>
    public string Help42Formatted =>
        string.Format(_appResources.Help42, _appResources.toWordFeudBtn, _appResources.Game);

    /// <summary>
    /// Builds a support email with device details and the latest camera-roll screenshot attached.
    /// Any failure ends the attempt and is passed on to the caller.
    /// </summary>
    public async Task SendSupportEmailAsync()
    {
        try
        {
            // English_SOWPODS is passed to the settings lookup as its default value. The resulting
            // dictionary is included in the device details text.
            var dict = await _settingsService.GetSelectedDictionary(WfDictionary.English_SOWPODS);

            string subject = "Support Request for " + _appConfig.SolverAppNiceName;

            string deviceInfoTxt = _mailSenderService.GetDeviceInfoTxt(_appConfig, dict);

            var body = "Hi Support Team,\n\n" +
                    "This is my device information:\n\n" +
                    $"{deviceInfoTxt}\n\n" +
                    "Issue:";

            // Path is read directly from the awaited result, so a null result throws here. The
            // mail sender is then never called.
            string screenShotFilePath = (await CameraRollService.GetLastScreenShotFromCameraRoll()).Path;

            await _mailSenderService.SendEmailAsync(
                subject,
                body,
                to: new List<string>() { "support@wordhelper.example" },
                attachmentPath: screenShotFilePath);
        }
        catch (Exception)
        {
            throw;
        }
    }
}
