using System.Collections.Generic;
using Nop.Core;
using Nop.Core.Infrastructure;
using Nop.Services.Localization;

namespace MelveVo.Plugin.Misc.CountdownTimer.Logger
{
    /// <summary>
    /// Installs, updates and deletes the plugin's locale resources
    /// </summary>
    public class InstallLocaleResources
    {
        #region Constants

        private const string _settingsPrefix = "Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.";

        #endregion

        #region Fields

        private static readonly Dictionary<string, string> _resources = new Dictionary<string, string>
        {
            [_settingsPrefix + "Enabled"] = "Enabled",
            [_settingsPrefix + "ShowOnProductPage"] = "Show on the product page",
            [_settingsPrefix + "ShowOnProductBox"] = "Show on the product box",
            [_settingsPrefix + "WidgetZoneProductPage"] = "Widget zone of the product page",
            [_settingsPrefix + "WidgetZoneProductBox"] = "Widget zone of the product box",
            [_settingsPrefix + "DisplayCountdownHeading"] = "Display the countdown heading",
            [_settingsPrefix + "DisplayCountdownCaption"] = "Display the countdown captions",
            [_settingsPrefix + "CountdownTitle"] = "Countdown title",
            [_settingsPrefix + "YearsTitle"] = "Years title",
            [_settingsPrefix + "MonthsTitle"] = "Months title",
            [_settingsPrefix + "DaysTitle"] = "Days title",
            [_settingsPrefix + "HoursTitle"] = "Hours title",
            [_settingsPrefix + "MinutesTitle"] = "Minutes title",
            [_settingsPrefix + "SecondsTitle"] = "Seconds title",
            [_settingsPrefix + "ClockFace"] = "Clock face",
            [_settingsPrefix + "ShowSeconds"] = "Show seconds",
            [_settingsPrefix + "Color"] = "Color",
            [_settingsPrefix + "BackgroundColor"] = "Background color",
            [_settingsPrefix + "ColorHeadingText"] = "Heading text color",
            [_settingsPrefix + "ColorCaptionText"] = "Caption text color",
            [_settingsPrefix + "SkipSpecialPriceMoreThanDays"] = "Skip special prices longer than (days)",
            [_settingsPrefix + "SerialNumber"] = "Serial number",
            [_settingsPrefix + "showDebugInfo"] = "Write the debug log",
            [_settingsPrefix + "StoreUrl"] = "Store URL",
            ["Plugins.MelveVo.Countdown.SettingsSaved"] = "The settings have been saved.",
            ["Plugins.MelveVo.Countdown.SerialNumberNotify.Expired"] = "The serial number has expired.",
            ["Plugins.MelveVo.Countdown.SerialNumberNotify.Error"] = "The plugin is not registered: enter a valid serial number."
        };

        private readonly ILocalizationService _localizationService;

        #endregion

        #region Ctor

        /// <param name="name">The plugin's name</param>
        /// <param name="fromXml">Whether the resources come from an XML file; the callers pass false, so they come from the list in this class</param>
        public InstallLocaleResources(string name, bool fromXml)
        {
            _localizationService = EngineContext.Current.Resolve<ILocalizationService>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds or updates every resource
        /// </summary>
        public void Install()
        {
            foreach (var resource in _resources)
                _localizationService.AddOrUpdatePluginLocaleResource(resource.Key, resource.Value);
        }

        /// <summary>
        /// Adds the resources that are missing
        /// </summary>
        public void Update()
        {
            var languageId = EngineContext.Current.Resolve<IWorkContext>().WorkingLanguage.Id;
            foreach (var resource in _resources)
            {
                if (string.IsNullOrEmpty(_localizationService.GetResource(resource.Key, languageId, false, "", true)))
                    _localizationService.AddOrUpdatePluginLocaleResource(resource.Key, resource.Value);
            }
        }

        /// <summary>
        /// Deletes every resource, and those whose names start with the prefix
        /// </summary>
        /// <param name="prefix">Prefix of further resource names to delete</param>
        public void UnInstall(string prefix)
        {
            foreach (var resource in _resources)
                _localizationService.DeletePluginLocaleResource(resource.Key);

            _localizationService.DeletePluginLocaleResources(prefix);
        }

        #endregion
    }
}
