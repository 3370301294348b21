/*
 * Serves the admin page that configures a countdown timer plugin. The GET Configure action loads
 * the settings for the active store scope, maps them to a model, fills in the per-language titles,
 * per-store override flags and dropdown lists, and renders a view from the plugin folder. The POST
 * action copies the posted values onto the loaded settings, saves each one globally or for the
 * store scope, saves the localized titles, and then calls the GET action to redisplay the page.
 * Registration state comes from a TestDataPlugin instance built per controller, and two more
 * actions clear or download the FNSLogger log file.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.IO;
using System.Linq;
using System.Xml;
using System.Collections.Generic;
using Nop.Core;
using Nop.Core.Caching;
using Nop.Core.Configuration;
using Nop.Core.Infrastructure;
using Nop.Services.Configuration;
using Nop.Services.Localization;
using Nop.Services.Messages;
using Nop.Services.Security;
using Nop.Services.Stores;
using Nop.Services.Logging;
using Nop.Web.Areas.Admin.Infrastructure.Mapper.Extensions;
using Nop.Web.Framework;
using Nop.Web.Framework.Controllers;
using Nop.Web.Framework.Mvc.Filters;
using MelveVo.Plugin.Misc.CountdownTimer.Models;
using MelveVo.Plugin.Misc.CountdownTimer.Logger;

namespace MelveVo.Plugin.Misc.CountdownTimer.Controllers
{
    /// <summary>
    /// These attributes limit the controller to the admin area and to authorized admins. Each
    /// action also checks the ManageSettings permission and shows the access-denied view when it
    /// fails.
    /// </summary>
    [Area(AreaNames.Admin)]
    [AuthorizeAdmin]
    public class CountdownSettingsController : BasePluginController
    {
        #region Constants
        private const string _pluginSystemName = "MelveVo.Countdown";
        #endregion

        #region Fields
        private readonly ISettingService _settingService;
        private readonly IPermissionService _permissionService;
        private readonly IStoreService _storeService;
        private readonly ILanguageService _languageService;
        private readonly ILocalizationService _localizationService;
        private readonly INotificationService _notificationService;
        private readonly IWorkContext _workContext;
        private readonly IStoreContext _storeContext;
        private readonly IStaticCacheManager _cacheManager;
        private readonly ILogger _logger;
        /// <summary>
        /// Built in the constructor instead of being injected, so each controller instance has its
        /// own copy. Its IsRegisted, IsExpired and StoreUrl values feed the page and the warnings,
        /// and RefreshRegister is called after a save.
        /// </summary>
        private readonly TestDataPlugin _testDataPlugin;
        /// <summary>
        /// Starts false and is passed by value to FNSLogger in the constructor, so changing the
        /// field later does not change what the logger received. It also gates LogMessage.
        /// </summary>
        private bool _showDebugInfo = false;
        private readonly FNSLogger _fnsLogger;

        #endregion

        #region Ctor
        /// <summary>
        /// The container injects every service. Only the test data object and the file logger are
        /// created here, and the logger is created after the debug flag has its value.
        /// </summary>
        public CountdownSettingsController(ISettingService settingService,
                                IPermissionService permissionService,
                                IStoreService storeService,
                                ILanguageService languageService,
                                ILocalizationService localizationService,
                                INotificationService notificationService,
                                IWorkContext workContext,
                                IStoreContext storeContext,
                                IStaticCacheManager cacheManager,
                                ILogger logger)
        {
            this._settingService = settingService;
            this._permissionService = permissionService;
            this._storeService = storeService;
            this._languageService = languageService;
            this._localizationService = localizationService;
            this._notificationService = notificationService;
            this._workContext = workContext;
            this._storeContext = storeContext;
            this._cacheManager = cacheManager;
            this._logger = logger;
            this._testDataPlugin = new TestDataPlugin();
            this._fnsLogger = new FNSLogger(this._showDebugInfo);
        }
        #endregion

        #region Utilities

        /// <summary>
        /// Writes only while the debug flag is true. With the field left at false, calls are
        /// no-ops.
        /// </summary>
        private void LogMessage(string message)
        {
            if (this._showDebugInfo)
            {
                this._fnsLogger.LogMessage(message);
            }
        }
        /// <summary>
        /// Builds a virtual path inside the plugin's Views folder. For example, "CountdownSettings"
        /// becomes ".../Views/CountdownSettings.cshtml".
        /// </summary>
        private string GetPathViewsName(string viewname)
        {
            return "~/Plugins/MelveVo.CountdownTimer/Views/" + viewname + ".cshtml";
        }

        /// <summary>
        /// Sends the message through the notification service's ErrorNotification, so the warning
        /// shows in error style. The encode flag is passed through unchanged.
        /// </summary>
        private void WarningNotification(string message, bool encode = true)
        {
            //display notification
            _notificationService.ErrorNotification(message, encode);
        }
        private void SuccessNotification(string message, bool encode = true)
        {
            //display notification
            _notificationService.SuccessNotification(message, encode);
        }

        /// <summary>
        /// Maps the web app's _ViewImports.cshtml and reads it with an XML reader, keeping the
        /// value of every text node. Any exception, such as a missing file or content that is not
        /// well-formed XML, is logged, and the method returns whatever was collected before the
        /// failure. That list may be empty.
        /// </summary>
        private IList<string> GetLayoutFiles()
        {
            var widgetFiles = new List<string>();

            try
            {
                var filePath = EngineContext.Current.Resolve<INopFileProvider>().MapPath(@"~\Presentation\Nop.Web\Views\_ViewImports.cshtml");

                using (XmlTextReader reader = new XmlTextReader(filePath))
                {
                    // Clearing the resolver means no external DTDs or entities are fetched while
                    // the file is read.
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        // Only Text nodes are kept. Elements, whitespace, comments and every other
                        // node type fall to the default branch and are skipped.
                        switch (reader.NodeType)
                        {
                            default:
                                continue; // Do nothing
                            case XmlNodeType.Text:
                                widgetFiles.Add(reader.Value);
                                continue;        
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }

            return widgetFiles;
        }

        /// <summary>
        /// Splits the text values into two dropdown sources by substring. The match uses
        /// string.Contains, which is case-sensitive. A value that contains both substrings is added
        /// to both lists, and a value that contains neither is dropped. Selected is not set on any
        /// item here.
        /// </summary>
        private void PopulateLayoutListsModel(CountdownSettingsModel model)
        {
            if (model == null)
                throw new System.ArgumentNullException("model");

            //Product page
            var widgetFiles = GetLayoutFiles();
            // For example, a text value "ProductDetailsPageTop" is added to the product page list,
            // but "productdetailspage" is not, because the case differs.
            foreach (var x in widgetFiles.Where(w => w.Contains("ProductDetailsPage")))
            {
                model.AvailableWidgetsProductPage.Add(new SelectListItem
                {
                    Text = x,
                    Value = x
                });
            }

            //Product box
            foreach (var x in widgetFiles.Where(w => w.Contains("ProductBox")))
            {
                model.AvailableWidgetsProductBox.Add(new SelectListItem
                {
                    Text = x,
                    Value = x
                });
            }
        }

        /// <summary>
        /// Shows at most one warning. The expired check runs first, so an expired item never also
        /// gets the not-registered warning.
        /// </summary>
        private void CheckSerialNumber()
        {
            if (_testDataPlugin.IsExpired)
            {
                WarningNotification(_localizationService.GetResource("Plugins.MelveVo.Countdown.SerialNumberNotify.Expired"));
            }

            else if (!_testDataPlugin.IsRegisted)
            {
                WarningNotification(_localizationService.GetResource("Plugins.MelveVo.Countdown.SerialNumberNotify.Error"));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the whole settings page from stored values. The POST action reuses this method,
        /// so the page always reflects what is stored, not what was posted.
        /// </summary>
        public IActionResult Configure()
        {
            if (!_permissionService.Authorize(StandardPermissionProvider.ManageSettings))
                return AccessDeniedView();

            // Runs the locale resource update on every page load, and on every POST redisplay,
            // before the GetResource calls below read any resource strings.
            new InstallLocaleResources("", false).Update();

            // A scope of 0 means all stores. In that case the override block below is skipped and
            // every override flag keeps its default.
            int storeScope = this._storeContext.ActiveStoreScopeConfiguration;
            var countdownSettings = _settingService.LoadSetting<CountdownSettings>(storeScope);
            var model = countdownSettings.ToSettingsModel<CountdownSettingsModel>();

            //prepare locales
            AddLocales(_languageService, model.Locales, (locale, languageId) =>
            {
                // Reads each title with store id 0, which matches the save loop in the POST
                // action. The two false arguments mean a language with no saved value gets no
                // fallback text.
                locale.CountdownTitle = _localizationService.GetLocalizedSetting(countdownSettings, x => x.CountdownTitle, languageId, 0, false, false);
                locale.YearsTitle = _localizationService.GetLocalizedSetting(countdownSettings, x => x.YearsTitle, languageId, 0, false, false);
                locale.MonthsTitle = _localizationService.GetLocalizedSetting(countdownSettings, x => x.MonthsTitle, languageId, 0, false, false);
                locale.DaysTitle = _localizationService.GetLocalizedSetting(countdownSettings, x => x.DaysTitle, languageId, 0, false, false);
                locale.HoursTitle = _localizationService.GetLocalizedSetting(countdownSettings, x => x.HoursTitle, languageId, 0, false, false);
                locale.MinutesTitle = _localizationService.GetLocalizedSetting(countdownSettings, x => x.MinutesTitle, languageId, 0, false, false);
                locale.SecondsTitle = _localizationService.GetLocalizedSetting(countdownSettings, x => x.SecondsTitle, languageId, 0, false, false);
            });

            model.ActiveStoreScopeConfiguration = storeScope;
            if (storeScope > 0)
            {
                // Each flag is true only when a value for that property is stored for this
                // specific store. The view uses these flags to show which fields override the
                // all-stores value.
                model.Enabled_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.Enabled, storeScope);
                model.ShowOnProductPage_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.ShowOnProductPage, storeScope);
                model.ShowOnProductBox_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.ShowOnProductBox, storeScope);
                model.WidgetZoneProductPage_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.WidgetZoneProductPage, storeScope);
                model.WidgetZoneProductBox_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.WidgetZoneProductBox, storeScope);

                model.DisplayCountdownHeading_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.DisplayCountdownHeading, storeScope);
                model.DisplayCountdownCaption_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.DisplayCountdownCaption, storeScope);

                model.CountdownTitle_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.CountdownTitle, storeScope);
                model.YearsTitle_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.YearsTitle, storeScope);
                model.MonthsTitle_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.MonthsTitle, storeScope);
                model.DaysTitle_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.DaysTitle, storeScope);
                model.HoursTitle_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.HoursTitle, storeScope);
                model.MinutesTitle_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.MinutesTitle, storeScope);
                model.SecondsTitle_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.SecondsTitle, storeScope);

                model.ClockFace_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.ClockFace, storeScope);
                model.ShowSeconds_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.ShowSeconds, storeScope);
                model.Color_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.Color, storeScope);
                model.BackgroundColor_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.BackgroundColor, storeScope);
                model.ColorHeadingText_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.ColorHeadingText, storeScope);
                model.ColorCaptionText_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.ColorCaptionText, storeScope);
                model.SkipSpecialPriceMoreThanDays_OverrideForStore = _settingService.SettingExists(countdownSettings, x => x.SkipSpecialPriceMoreThanDays, storeScope);
            }

            // Fills the product page and product box widget lists from the view imports file. If
            // that read failed, both lists stay empty.
            PopulateLayoutListsModel(model);

            //ClockFace
            foreach (var cf in new string[] { "AnaloguePlus", "Daily_One", "Flatflip", "FlipClock" })
            {
                model.AvailableClockFaces.Add(new SelectListItem
                {
                    Text = cf,
                    Value = cf,
                    Selected = cf.Equals(model.ClockFace, System.StringComparison.InvariantCultureIgnoreCase)
                });
            }
            //DisplayCountdownCaption
            foreach (DisplayCountdownValues value in System.Enum.GetValues(typeof(DisplayCountdownValues)))
            {
                // Lists every enum value, with its integer as Value. The POST action casts that
                // integer back to the enum. The selection is based on the loaded settings, not on
                // the model.
                model.AvailableDisplayCountdownValues.Add(new SelectListItem
                {
                    Text = CommonHelper.ConvertEnum(value.ToString()),
                    Value = ((int)value).ToString(),
                    Selected = (value == countdownSettings.DisplayCountdownCaption)
                });
            }

            // Copies the registration state onto the model so the view can show it next to the
            // serial number field.
            model.IsRegisted = _testDataPlugin.IsRegisted;
            model.StoreUrl = _testDataPlugin.StoreUrl;

            // Queues the expiry or registration warning before the view renders, so it appears on
            // this response.
            CheckSerialNumber();

            return View(GetPathViewsName("CountdownSettings"), model);
        }

        /// <summary>
        /// Saves the posted settings and then calls the GET action to rebuild the page from the
        /// stored values.
        /// </summary>
        [HttpPost]
        public IActionResult Configure(CountdownSettingsModel model)
        {
            if (!_permissionService.Authorize(StandardPermissionProvider.ManageSettings))
                return AccessDeniedView();

            // An invalid model falls back to the GET action, which reloads the stored settings.
            // The posted values and their errors are not redisplayed.
            if (!ModelState.IsValid)
                return Configure();

            var storeScope = this._storeContext.ActiveStoreScopeConfiguration;
            var countdownSettings = this._settingService.LoadSetting<CountdownSettings>(storeScope);
            // The mapper copies the model's fields onto the loaded settings object. The serial
            // number and caption are then set by hand. A null or empty serial number is stored as
            // "", and " ABC " is stored as "ABC".
            countdownSettings = model.ToSettings<CountdownSettings, CountdownSettingsModel>(countdownSettings);
            countdownSettings.SerialNumber = string.IsNullOrEmpty(model.SerialNumber) ? "" : model.SerialNumber.Trim();
            // The integer is cast without a range check. A posted number that matches no enum
            // member is stored as that number.
            countdownSettings.DisplayCountdownCaption = (DisplayCountdownValues)model.DisplayCountdownCaption;

            // Clamps negative day counts to zero. For example, -5 is saved as 0.
            if (countdownSettings.SkipSpecialPriceMoreThanDays < 0)
            {
                countdownSettings.SkipSpecialPriceMoreThanDays = 0;
            }

            // The debug flag and serial number are always saved with store id 0, so they are
            // global whatever scope is selected. The false argument on every save defers the cache
            // clear to the single ClearCache call below.
            this._settingService.SaveSetting(countdownSettings, x => x.showDebugInfo, 0, false);
            this._settingService.SaveSetting(countdownSettings, x => x.SerialNumber, 0, false);
            // The form's override flag decides, for each property, what happens at a store scope.
            // When the flag is set, the value is stored for the selected store. When it is not
            // set, the store-specific entry is removed. At scope 0, the value is always saved for
            // all stores.
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.Enabled, model.Enabled_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.ShowOnProductPage, model.ShowOnProductPage_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.ShowOnProductBox, model.ShowOnProductBox_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.WidgetZoneProductPage, model.WidgetZoneProductPage_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.WidgetZoneProductBox, model.WidgetZoneProductBox_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.DisplayCountdownHeading, model.DisplayCountdownHeading_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.DisplayCountdownCaption, model.DisplayCountdownCaption_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.CountdownTitle, model.CountdownTitle_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.YearsTitle, model.YearsTitle_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.MonthsTitle, model.MonthsTitle_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.DaysTitle, model.DaysTitle_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.HoursTitle, model.HoursTitle_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.MinutesTitle, model.MinutesTitle_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.SecondsTitle, model.SecondsTitle_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.ClockFace, model.ClockFace_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.ShowSeconds, model.ShowSeconds_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.Color, model.Color_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.BackgroundColor, model.BackgroundColor_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.ColorHeadingText, model.ColorHeadingText_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.ColorCaptionText, model.ColorCaptionText_OverrideForStore, storeScope, false);
            this._settingService.SaveSettingOverridablePerStore(countdownSettings, x => x.SkipSpecialPriceMoreThanDays, model.SkipSpecialPriceMoreThanDays_OverrideForStore, storeScope, false);

            //now clear settings cache
            _settingService.ClearCache();

            //localization. no multi-store support for localization yet.
            foreach (var localized in model.Locales)
            {
                // Stores one localized entry per language and title, with no store id. The GET
                // action reads the titles back the same way.
                _localizationService.SaveLocalizedSetting(countdownSettings, x => x.CountdownTitle, localized.LanguageId, localized.CountdownTitle);
                _localizationService.SaveLocalizedSetting(countdownSettings, x => x.YearsTitle, localized.LanguageId, localized.YearsTitle);
                _localizationService.SaveLocalizedSetting(countdownSettings, x => x.MonthsTitle, localized.LanguageId, localized.MonthsTitle);
                _localizationService.SaveLocalizedSetting(countdownSettings, x => x.DaysTitle, localized.LanguageId, localized.DaysTitle);
                _localizationService.SaveLocalizedSetting(countdownSettings, x => x.HoursTitle, localized.LanguageId, localized.HoursTitle);
                _localizationService.SaveLocalizedSetting(countdownSettings, x => x.MinutesTitle, localized.LanguageId, localized.MinutesTitle);
                _localizationService.SaveLocalizedSetting(countdownSettings, x => x.SecondsTitle, localized.LanguageId, localized.SecondsTitle);
            }

            // Runs after the serial number has been saved, and before the redisplay reads
            // IsRegisted and StoreUrl.
            _testDataPlugin.RefreshRegister();

            //now clear settings cache
            _cacheManager.RemoveByPrefix("saxigpt_seo_meta_page_content_clear_task");

            // Queues the success message. The GET action then rebuilds the model from the stored
            // values. Because a view is returned instead of a redirect, refreshing the browser
            // posts the form again.
            SuccessNotification(_localizationService.GetResource("Plugins.MelveVo.Countdown.SettingsSaved"));

            return Configure();
        }

        /// <summary>
        /// Clears the file logger's log file, then redirects to the admin configure page, so the
        /// URL no longer points at this action.
        /// </summary>
        public IActionResult ClearLogFile(CountdownSettingsModel model)
        {
            if (!_permissionService.Authorize(StandardPermissionProvider.ManageSettings))
                return AccessDeniedView();

            _fnsLogger.ClearLogFile();

            return RedirectToAction("Configure", "CountdownSettings", new { area = AreaNames.Admin });
        }

        /// <summary>
        /// Streams the log file as a download when it exists. Otherwise it returns to the configure
        /// page without any notification.
        /// </summary>
        public IActionResult GetLogFile()
        {
            if (!_permissionService.Authorize(StandardPermissionProvider.ManageSettings))
                return AccessDeniedView();

            string logFilePath = _fnsLogger.GetLogFilePath();

            if (System.IO.File.Exists(logFilePath))
            {
                // Reads the whole file into memory before responding, so response size grows with
                // the log.
                byte[] fileBytes = System.IO.File.ReadAllBytes(logFilePath);
                // Sends the file as a generic binary download, named after the log file itself
                // without its directory.
                return File(fileBytes, MimeTypes.ApplicationOctetStream, Path.GetFileName(logFilePath));
            }

            return RedirectToAction("Configure", "CountdownSettings", new { area = AreaNames.Admin });
        }

        #endregion
    }
}
