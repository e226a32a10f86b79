/*
 * Builds a multi-line text report of the app name and version, the active dictionary, and the
 * device model, type, maker, platform, OS version and screen metrics.
 */
using Microsoft.Maui.Devices;
using Models.Interfaces;
using Models.Models;

namespace MauiServices.Services
{
    public static class DeviceInfoService
    {
        public static string GetDeviceInfoTxt(IAppConfig appConfig, WfDictionary wfDictionary)
        {
            // Screen width and height are the raw main-display values, printed together with the
            // display density.
            return $"{appConfig.SolverAppNiceName} Version {appConfig.Version}\n" +
            $"Dictionary: {wfDictionary.ToString()}\n" +
            $"Device: {DeviceInfo.Model}\n" +
            $"Type: {DeviceInfo.Idiom}\n" +
            $"Manufacturer: {DeviceInfo.Manufacturer}\n" +
            $"Platform: {DeviceInfo.Platform}\n" +
            $"OS Version: {DeviceInfo.VersionString}\n" +
            $"Resolution: {DeviceDisplay.MainDisplayInfo.Width} x {DeviceDisplay.MainDisplayInfo.Height} Density:{DeviceDisplay.MainDisplayInfo.Density}";
        }
    }
}
