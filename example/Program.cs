// The example host: does the shop platform's part for the plug-in. It registers the stand-in
// services, installs the plug-in, maps its routes and serves a storefront page (/) and an admin
// page (/Admin).
using System;
using System.Collections.Concurrent;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core;
using Nop.Core.Configuration;
using Nop.Core.Domain.Cms;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Gdpr;
using Nop.Services.Configuration;
using Nop.Services.Gdpr;
using Nop.Services.Localization;
using Nop.Services.Media;
using ObneRia.Nop.Framework.Routing;
using ObneRia.Nop.Plugins.NewsletterPopup.Domain;
using ObneRia.Nop.Plugins.NewsletterPopup.Infrastructure;

var builder = WebApplication.CreateBuilder(args);
var services = builder.Services;
var pluginAssembly = typeof(NewsletterPopupPlugin).Assembly;
services.AddControllersWithViews().AddApplicationPart(pluginAssembly);
services.AddRazorPages();
services.AddHttpContextAccessor();
services.AddScoped<IStoreContext, StoreContext>();
services.AddSingleton<IWorkContext, WorkContext>();
services.AddSingleton<ISettingService, SettingService>();
services.AddSingleton<ILocalizationService, LocalizationService>();
services.AddSingleton<IPictureService, PictureService>();
services.AddSingleton<GdprService>();
services.AddSingleton<IGdprService>(provider => provider.GetRequiredService<GdprService>());
services.AddScoped<NewsletterPopupPlugin>();
AddSettings<WidgetSettings>();
AddSettings<NewsletterPopupSettings>();
AddSettings<CustomerSettings>();
AddSettings<GdprSettings>();

var app = builder.Build();
var settingService = app.Services.GetRequiredService<ISettingService>();
foreach (var setting in app.Configuration.GetSection("Settings").GetChildren())
{
    settingService.SetSetting(setting.Key, setting.Value, 0);
}

new DependancyRegistrar().Register();
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<NewsletterPopupPlugin>().Install();
}

app.MapControllerRoute("areas", "{area:exists}/{controller}/{action}");
foreach (var type in pluginAssembly.GetTypes().Where(t => typeof(BaseRouteProvider).IsAssignableFrom(t) && !t.IsAbstract))
{
    ((BaseRouteProvider)Activator.CreateInstance(type)).RegisterRoutes(app);
}

app.MapRazorPages();

// Stands in for the platform's newsletter subscription: keeps the email in memory.
var subscriptions = new ConcurrentDictionary<string, bool>();
app.MapPost("/subscribenewsletter", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    var subscribe = form["subscribe"] != "false";
    subscriptions[form["email"]] = subscribe;
    return subscribe ? "Thank you for signing up." : "You are unsubscribed.";
}).WithName("SubscribeNewsletter");

app.Run();

// Each settings type is loaded for the current store of the request.
void AddSettings<T>() where T : class, ISettings, new()
{
    services.AddScoped(provider => provider.GetRequiredService<ISettingService>().LoadSetting<T>(provider.GetRequiredService<IStoreContext>().CurrentStore.Id));
}
