/*
 * Plugs a countdown widget into the nopCommerce plugin and widget system. GetWidgetZones reads the
 * injected CountdownSettings on every call to decide which page zones show the widget, and
 * GetWidgetViewComponentName sends each of those zones to one view component. Install saves a full
 * set of default settings, adds the plugin to the active widgets, then runs InstallLocaleResources
 * before the base install. Uninstall works through the same steps in reverse order.
 */
using MelveVo.Plugin.Misc.CountdownTimer.Logger;
using Microsoft.AspNetCore.Mvc.Razor;
using Nop.Core;
using Nop.Core.Configuration;
using Nop.Core.Domain.Cms;
using Nop.Core.Infrastructure;
using Nop.Core.Infrastructure.DependencyManagement;
using Nop.Services.Cms;
using Nop.Services.Common;
using Nop.Services.Configuration;
using Nop.Services.Plugins;
using System.Collections.Generic;
using System.Linq;
using Autofac;

namespace MelveVo.Plugin.Misc.CountdownTimer
{
    /// <summary>
    /// Held as a plugin, a misc plugin and a widget plugin, so the platform asks it both for zones
    /// and for the component to render in them.
    /// </summary>
    public class CountdownPlugin : BasePlugin, IMiscPlugin, IWidgetPlugin
    {
        private readonly IWebHelper _webHelper;
        private readonly CountdownSettings _countdownSettings;

        public CountdownPlugin(
            IWebHelper webHelper,
            CountdownSettings countdownSettings)
        {
            _webHelper = webHelper;
            _countdownSettings = countdownSettings;
        }

        public IList<string> GetWidgetZones()
        {
            // When the plugin is disabled, the empty list stops every zone from rendering it,
            // whatever the two Show flags say.
            if (_countdownSettings.Enabled == false)
                return new List<string>();

            IList<string> widgetZones = new List<string>();

            // A zone is added only when its Show flag is on and its name is not null, empty or
            // whitespace, so a blank zone setting turns that placement off.
            if (_countdownSettings.ShowOnProductBox)
            {
                if (string.IsNullOrWhiteSpace(_countdownSettings.WidgetZoneProductBox) == false)
                    widgetZones.Add(_countdownSettings.WidgetZoneProductBox);
            }

            if (_countdownSettings.ShowOnProductPage)
            {
                if (string.IsNullOrWhiteSpace(_countdownSettings.WidgetZoneProductPage) == false)
                    widgetZones.Add(_countdownSettings.WidgetZoneProductPage);
            }

            // Distinct matters when both settings name the same zone; for example, two
            // "productdetails_bottom" entries collapse into one.
            return widgetZones.Distinct().ToList();
        }

        public string GetWidgetViewComponentName(string widgetZone)
        {
            // The zone argument is ignored, so the component gets the same name for the product
            // page zone and the product box zone.
            return "CountdownTimer";
        }

        /// <summary>
        /// Gets a value indicating whether to hide this plugin on the widget list page in the admin area
        /// </summary>
        public bool HideInWidgetList => true;

        /// <summary>
        /// Order of steps: defaults are saved first, then the widget is activated, then locale
        /// resources are added, and base.Install runs last.
        /// </summary>
        public override void Install()
        {
            var settings = EngineContext.Current.Resolve<ISettingService>();
            // These are the values an admin sees before any change; the install-time default for
            // SkipSpecialPriceMoreThanDays is 99.
            var countdown = new CountdownSettings
            {
                Enabled = true,
                ShowOnProductPage = true,
                ShowOnProductBox = true,
                WidgetZoneProductPage = "productdetails_bottom",
                WidgetZoneProductBox = "productbox_addinfo_after",
                DisplayCountdownHeading = 0,
                DisplayCountdownCaption = DisplayCountdownValues.ShowOnProductPage,
                CountdownTitle = "Countdown to the end of sales",
                YearsTitle = "YEARS",
                MonthsTitle = "MONTHS",
                DaysTitle = "DAYS",
                HoursTitle = "HOURS",
                MinutesTitle = "MIN",
                SecondsTitle = "SEC",
                ClockFace = "HourCounter",
                ShowSeconds = true,
                Color = "#000000",
                BackgroundColor = "#FFFFFF",
                ColorHeadingText = "#000000",
                ColorCaptionText = "#000000",
                SerialNumber = "",
                SkipSpecialPriceMoreThanDays = 99,
                showDebugInfo = false
            };

            settings.SaveSetting(countdown);

            var widgetSettings = EngineContext.Current.Resolve<WidgetSettings>();
            // Without this entry the platform would not treat the widget as active, even with
            // Enabled set to true.
            widgetSettings.ActiveWidgetSystemNames.Add(PluginDescriptor.SystemName);
            settings.SaveSetting(widgetSettings);

            var testData = new TestDataPlugin();
            var install = new InstallLocaleResources("MelveVo.Plugin.Misc.CountdownTimer", fromXml: false);
            install.Install();

            base.Install();
        }

        /// <summary>
        /// Reverses Install: the locale resources go first, then the settings, then the
        /// active-widget entry, and base.Uninstall runs last.
        /// </summary>
        public override void Uninstall()
        {
            var testData = new TestDataPlugin();
            var install = new InstallLocaleResources("MelveVo.Plugin.Misc.CountdownTimer", fromXml: false);

            // The argument is a key prefix that ends in a dot.
            install.UnInstall("MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.");

            var settings = EngineContext.Current.Resolve<ISettingService>();
            settings.DeleteSetting<CountdownSettings>();

            var widgetSettings = EngineContext.Current.Resolve<WidgetSettings>();
            widgetSettings.ActiveWidgetSystemNames.Remove(PluginDescriptor.SystemName);
            settings.SaveSetting(widgetSettings);

            base.Uninstall();
        }

        public override string GetConfigurationPageUrl()
        {
            // The admin path is joined straight onto the store location, so that location has to
            // end with "/" to form a valid URL.
            return _webHelper.GetStoreLocation() + "Admin/CountdownSettings/Configure";
        }
    }
}
