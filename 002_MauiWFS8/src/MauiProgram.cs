/*
 * Builds the MAUI app by registering the App class, the community toolkit and two fonts. It then
 * wires every service, view model and page into the dependency container before building it.
 * Services are singletons, so one instance is shared for the app's lifetime. View models and pages
 * are transient and are created fresh on each resolution. Pages pull their view models from the
 * container, and view models pull the shared services, so resolving a page builds the whole chain.
 * MainApplication calls this at startup.
 */
using System.Resources;
using CommunityToolkit.Maui;
using MauiServices.Platforms.Android;
using MauiServices.Services;
using MauiServices.ViewModels;
using MauiWFS8.Services;
using MauiWFS8.Views;
using Microsoft.Maui.LifecycleEvents;
using Microsoft.Extensions.Logging;
using ServicesWFS8.Services;
using ServicesWFS8.StaticData;
using Models.Interfaces;
using Models.Models;

namespace MauiWFS8
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp() 
        {
            var builder = MauiApp.CreateBuilder();
            builder
                .UseMauiApp<App>()
                .UseMauiCommunityToolkit()
                .ConfigureFonts(fonts =>
                {
                    // The second argument is the alias that XAML uses to refer to each font file.
                    fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                    fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
                });

            // AppConfig is a singleton, so every consumer sees a change to one of its settable
            // flags.
            builder.Services.AddSingleton<IAppConfig, AppConfig>();
            builder.Services.AddSingleton<IAppResources, MauiWFS_AppResourcesWrapper>();

            // Registered as a ready instance. The base name must match the path of an embedded
            // resource in this assembly, or resource lookups fail at runtime.
            builder.Services.AddSingleton<ResourceManager>(new ResourceManager("MauiWFS8.Resources.Localization.AppResources", typeof(MauiProgram).Assembly));

            // A factory is used because LetterPatternService takes the SolverApp value from the
            // config, which ties it to whichever app AppConfig sets.
            builder.Services.AddSingleton<ILetterPatternService>(serviceProvider =>
            {
                var appConfig = serviceProvider.GetRequiredService<IAppConfig>();
                return new LetterPatternService(appConfig.SolverApp);
            });

            // MainActivity fetches this same singleton to complete permission requests, so it must
            // stay registered as an AndroidPermissionsService.
            builder.Services.AddSingleton<IPermissionsService, AndroidPermissionsService>();

            builder.Services.AddSingleton<IPackageService, MauiServices.Platforms.Android.PackageService>();

            builder.Services.AddSingleton<ICameraRollService, CameraRollService>();

            builder.Services.AddSingleton<IMailSenderService, MailSenderService>();

            builder.Services.AddSingleton<IMarketingService, MarketingService_Wordfeud>();

            builder.Services.AddSingleton<IOcrService, OcrServiceMunchs>();
            builder.Services.AddSingleton<ISolverService, SolverService>();

            builder.Services.AddSingleton<ISettingsService, SettingsService>();

            builder.Services.AddSingleton<IImageService2, ImageService_Wordfeud>();

            builder.Services.AddSingleton<IColorSet, ColorSetWordfeud>();

            // Registration order does not matter, because each singleton is built on its first
            // request and its dependencies are resolved at that point.
            builder.Services.AddSingleton<ITrieService, TrieService>();
            builder.Services.AddSingleton<IBillingService, BillingService>();
            builder.Services.AddSingleton<IDictionaryService, DictionaryService>();

            // Explicit factories pass dependencies by position. GetRequiredService throws if any
            // of them is unregistered, so a missing registration only shows up when the view model
            // is first requested.
            builder.Services.AddTransient<BoardViewModel>(serviceProvider =>
            {
                return new BoardViewModel(serviceProvider.GetRequiredService<ISolverService>(),
                                                              serviceProvider.GetRequiredService<ISettingsService>(),
                                                              serviceProvider.GetRequiredService<IOcrService>(),
                                                              serviceProvider.GetRequiredService<ITrieService>(),
                                                              serviceProvider.GetRequiredService<ICameraRollService>(),
                                                              serviceProvider.GetRequiredService<IBillingService>(),
                                                              serviceProvider.GetRequiredService<IAppResources>(),
                                                              serviceProvider.GetRequiredService<IAppConfig>(),
                                                              serviceProvider.GetRequiredService<IPackageService>(),
                                                              serviceProvider.GetRequiredService<IDictionaryService>(),
                                                              serviceProvider.GetRequiredService<IMarketingService>(),
                                                              serviceProvider.GetRequiredService<IMailSenderService>()
                );
            });

            // Each new settings view model shares the singleton services and is also handed the
            // ResourceManager instance.
            builder.Services.AddTransient<SettingsViewModel>(serviceProvider =>
            {
                return new SettingsViewModel(serviceProvider.GetRequiredService<ISettingsService>(),
                                                                 serviceProvider.GetRequiredService<IBillingService>(),
                                                                 serviceProvider.GetRequiredService<IAppResources>(),
                                                                 serviceProvider.GetRequiredService<IAppConfig>(),
                                                                 serviceProvider.GetRequiredService<ResourceManager>(),
                                                                 serviceProvider.GetRequiredService<IPermissionsService>(),
                                                                 serviceProvider.GetRequiredService<IDictionaryService>()
                );
            });

            // HelpViewModel and PurchaseViewModel follow the same factory pattern and differ only
            // in which shared services they take.
            builder.Services.AddTransient<HelpViewModel>(serviceProvider =>
            {
                return new HelpViewModel(serviceProvider.GetRequiredService<ICameraRollService>(),
                                         serviceProvider.GetRequiredService<IAppResources>(),
                                         serviceProvider.GetRequiredService<IMailSenderService>(),
                                         serviceProvider.GetRequiredService<IAppConfig>(),
                                         serviceProvider.GetRequiredService<ISettingsService>());
            });

            builder.Services.AddTransient<PurchaseViewModel>(serviceProvider =>
            {
                return new PurchaseViewModel(serviceProvider.GetRequiredService<IBillingService>(),
                                             serviceProvider.GetRequiredService<ISettingsService>(),
                                             serviceProvider.GetRequiredService<IAppResources>(),
                                             serviceProvider.GetRequiredService<IAppConfig>(),
                                             serviceProvider.GetRequiredService<ResourceManager>());
            });

            // Because BoardViewModel is transient, each resolved MainPage receives its own new
            // view model.
            builder.Services.AddTransient<MainPage>(serviceProvider =>
            {
                return new MainPage(serviceProvider.GetRequiredService<BoardViewModel>(),
                                    serviceProvider.GetRequiredService<IAppConfig>()
                );
            });

            // Same pattern: the page resolves a fresh SettingsViewModel along with the shared
            // config.
            builder.Services.AddTransient<SettingsContentPage>(serviceProvider =>
            {
                return new SettingsContentPage(serviceProvider.GetRequiredService<SettingsViewModel>(),
                                               serviceProvider.GetRequiredService<IAppConfig>());
            });

            builder.Services.AddTransient<HelpContentPage>(serviceProvider =>
            {
                return new HelpContentPage(serviceProvider.GetRequiredService<HelpViewModel>());
            });

            builder.Services.AddTransient<PurchaseContentPage>(serviceProvider =>
            {
                return new PurchaseContentPage(serviceProvider.GetRequiredService<PurchaseViewModel>());
            });

            // Adds the logging infrastructure so that logger types can be injected.
            builder.Services.AddLogging();

            // Build produces the MauiApp whose container resolves all the registrations above.
            return builder.Build();
        }
    }
}
