// The example host: it does nopCommerce's part for the plugin with the stand-in services from stubs/. It loads the
// plugin from its plugin.json, runs its registrars and mapper profiles, installs it, routes the admin area, compiles
// the plugin's views at run time and renders its widget zones on the home page.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Autofac;
using Autofac.Extensions.DependencyInjection;
using AutoMapper;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Nop.Core;
using Nop.Core.Caching;
using Nop.Core.Configuration;
using Nop.Core.Domain.Cms;
using Nop.Core.Infrastructure;
using Nop.Core.Infrastructure.DependencyManagement;
using Nop.Core.Infrastructure.Mapper;
using Nop.Services.Caching;
using Nop.Services.Catalog;
using Nop.Services.Configuration;
using Nop.Services.Localization;
using Nop.Services.Logging;
using Nop.Services.Messages;
using Nop.Services.Plugins;
using Nop.Services.Security;
using Nop.Services.Stores;
using Nop.Web.Framework.Themes;

var builder = WebApplication.CreateBuilder(args);

var descriptor = JsonSerializer.Deserialize<PluginDescriptor>(File.ReadAllText(
    Path.Combine(builder.Environment.ContentRootPath, "Plugins", "MelveVo.CountdownTimer", "plugin.json")));
var typeFinder = new TypeFinder(Assembly.Load(Path.GetFileNameWithoutExtension(descriptor.FileName)), typeof(WidgetSettings).Assembly);
var pluginType = typeFinder.FindClassesOfType<IPlugin>().Single();

builder.Services.AddHttpContextAccessor();
builder.Services.AddSingleton<ISettingService, SettingService>();
builder.Services.AddSingleton<ILocalizationService, LocalizationService>();
builder.Services.AddSingleton<ILanguageService, LanguageService>();
builder.Services.AddSingleton<IWorkContext, WorkContext>();
builder.Services.AddSingleton<IStoreContext, StoreContext>();
builder.Services.AddSingleton<IWebHelper, WebHelper>();
builder.Services.AddSingleton<IStaticCacheManager, StaticCacheManager>();
builder.Services.AddSingleton<ICacheKeyService, CacheKeyService>();
builder.Services.AddSingleton<INotificationService, NotificationService>();
builder.Services.AddSingleton<ILogger, Logger>();
builder.Services.AddSingleton<IPermissionService, PermissionService>();
builder.Services.AddSingleton<INopFileProvider, NopFileProvider>();
builder.Services.AddSingleton<IThemeContext, ThemeContext>();
builder.Services.AddSingleton<IProductService, ProductService>();
builder.Services.AddSingleton<IStoreService, StoreService>();

//settings are loaded for the current store each time, so that a saved change shows on the next request
foreach (var settingsType in typeFinder.FindClassesOfType<ISettings>())
    builder.Services.AddTransient(settingsType, services => services.GetRequiredService<ISettingService>().LoadSetting(settingsType, services.GetRequiredService<IStoreContext>().CurrentStore.Id));

builder.Services.AddTransient(services =>
{
    var plugin = (IPlugin)ActivatorUtilities.CreateInstance(services, pluginType);
    plugin.PluginDescriptor = descriptor;
    return plugin;
});

builder.Services.AddControllersWithViews().AddApplicationPart(pluginType.Assembly).AddRazorRuntimeCompilation();

builder.Host.UseServiceProviderFactory(new AutofacServiceProviderFactory());
builder.Host.ConfigureContainer<ContainerBuilder>(container =>
{
    foreach (var registrar in typeFinder.FindClassesOfType<IDependencyRegistrar>().Select(type => (IDependencyRegistrar)Activator.CreateInstance(type)).OrderBy(registrar => registrar.Order))
        registrar.Register(container, typeFinder, new NopConfig());
});

AutoMapperConfiguration.Init(new MapperConfiguration(config =>
{
    foreach (var profile in typeFinder.FindClassesOfType<IOrderedMapperProfile>().Select(type => (IOrderedMapperProfile)Activator.CreateInstance(type)).OrderBy(profile => profile.Order))
        config.AddProfile((Profile)profile);
}));

var app = builder.Build();
EngineContext.Replace(new NopEngine(app.Services));
EngineContext.Current.Resolve<IPlugin>().Install();

app.MapControllerRoute("areas", "{area:exists}/{controller}/{action=Index}/{id?}");
app.MapDefaultControllerRoute();
app.Run();

/// <summary>
/// The example host
/// </summary>
public partial class Program
{
}

/// <summary>
/// The store's home page, with the plugin's widget zones and its Install and Uninstall buttons
/// </summary>
public class HomeController : Controller
{
    private readonly IPlugin _plugin;

    public HomeController(IPlugin plugin)
    {
        _plugin = plugin;
    }

    public IActionResult Index()
    {
        return View(_plugin);
    }

    [HttpPost]
    public IActionResult Install()
    {
        if (!_plugin.PluginDescriptor.Installed)
            _plugin.Install();

        return RedirectToAction("Index");
    }

    [HttpPost]
    public IActionResult Uninstall()
    {
        if (_plugin.PluginDescriptor.Installed)
            _plugin.Uninstall();

        return RedirectToAction("Index");
    }
}
