/*
 * Renders the storefront countdown widget. InvokeAsync logs the product version and returns empty
 * content when the license check fails. Otherwise it renders a view found through theme-aware path
 * lookup, with a model built from the injected settings. Path lookups resolve services from the
 * engine context, probe the file system and cache the chosen path per theme and file in the static
 * cache manager. Debug logging depends on a flag read from settings once, at construction.
 */
using MelveVo.Plugin.Misc.CountdownTimer.Infrastructure.Cache;
using MelveVo.Plugin.Misc.CountdownTimer.Infrastructure.Licensing;
using MelveVo.Plugin.Misc.CountdownTimer.Logger;
using MelveVo.Plugin.Misc.CountdownTimer.Models;
using Microsoft.AspNetCore.Mvc;
using Nop.Core;
using Nop.Core.Caching;
using Nop.Core.Infrastructure;
using Nop.Services.Caching;
using Nop.Services.Catalog;
using Nop.Services.Localization;
using Nop.Services.Security;
using Nop.Web.Framework.Components;
using Nop.Web.Framework.Themes;
using System.IO;
using System.Threading.Tasks;

namespace MelveVo.Plugin.Misc.CountdownTimer.Components
{
    /// <summary>
    /// Registered under the name CountdownTimer, which is the name used to invoke this view
    /// component.
    /// </summary>
    [ViewComponent(Name = "CountdownTimer")]
    public class CountdownTimerViewComponent : NopViewComponent
    {
        #region Fields

        private readonly IProductService _productService;
        private readonly ILocalizationService _localizationService;
        private readonly IWorkContext _workContext;
        private readonly IStoreContext _storeContext;
        private readonly IStaticCacheManager _cacheManager;
        private readonly CountdownSettings _settings;
        /// <summary>
        /// Captured once from settings in the constructor, so this instance never sees later
        /// changes to the setting.
        /// </summary>
        private bool _showdebuginfo;
        /// <summary>
        /// Built with the same debug flag, and LogMessage also checks the flag before calling it.
        /// </summary>
        private FNSLogger _zendatraLogger;

        #endregion

        #region Ctor

        public CountdownTimerViewComponent(IProductService productService, ILocalizationService localizationService, IWorkContext workContext, IStoreContext storeContext, IStaticCacheManager cacheManager, CountdownSettings countdownSettings)
        {
            _productService = productService;
            _localizationService = localizationService;
            _workContext = workContext;
            _storeContext = storeContext;
            _cacheManager = cacheManager;
            _settings = countdownSettings;
            _showdebuginfo = _settings.showDebugInfo;
            _zendatraLogger = new FNSLogger(_showdebuginfo);
        }
        #endregion

        #region Common Methods

        /// <summary>
        /// Skips the logger call entirely when debug info is turned off.
        /// </summary>
        private void LogMessage(string message)
        {
            if (_showdebuginfo)
            {             
                _zendatraLogger.LogMessage(message);
            }
        }

        /// <summary>
        /// Return file styles path
        /// </summary>
        /// <param name="viewname">View name</param>
        /// <returns>Default path or a path for current theme</returns>
        private string GetThemeFileStylesPath(string viewname)
        {
            // For example, viewname "Countdown" becomes the relative file "Styles/Countdown.css",
            // resolved by the same theme lookup as views.
            return GetThemeFilePath($"Styles/{viewname}.css");
        }

        /// <summary>
        /// Return directory with files js-scripts and styles
        /// </summary>
        /// <returns>Path</returns>
        private string GetDefaultFilesPath()
        {
            return "~/Plugins/MelveVo.CountdownTimer";
        }
        /// <summary>
        /// Return paths to files
        /// </summary>
        /// <param name="file">File relative to the theme directory</param>
        /// <returns>Default path or a path for current theme</returns>
        private string GetThemeFilePath(string file)
        {
            // The working theme name is part of the cache key, so each theme gets its own cached
            // path for the same file.
            var currentThemeName = EngineContext.Current.Resolve<IThemeContext>().WorkingThemeName;
            var themesPathCacheKey = EngineContext.Current.Resolve<ICacheKeyService>()
          .PrepareKeyForDefaultCache(ModelCacheEventConsumer.THEMES_PATH_CacheKey, currentThemeName, file);

            // The factory runs only on a cache miss, so a file added or removed later is not
            // noticed until the cached entry expires or is cleared.
            return _cacheManager.Get(themesPathCacheKey, () =>
            {
                var fileProvider = EngineContext.Current.Resolve<INopFileProvider>();
                var path = $"~/Themes/{currentThemeName}/{file}";
                // Lookup order for theme "Pavilion": first "~/Themes/Pavilion/file", then
                // "~/Plugins/MelveVo.CountdownTimer/Themes/Pavilion/file", and finally the
                // plugin's DefaultClean copy.
                if (!System.IO.File.Exists(fileProvider.MapPath(path)))
                {
                    path = $"{GetDefaultFilesPath()}/Themes/{currentThemeName}/{file}";
                }

                // The DefaultClean fallback is returned without checking that it exists.
                return System.IO.File.Exists(fileProvider.MapPath(path))
                    ? path
                    : $"{GetDefaultFilesPath()}/Themes/DefaultClean/{file}";
            });
        }

        /// <summary>
        /// Return path to a file with current css-style
        /// </summary>
        /// <param name="cssstyle">A name of style</param>
        /// <returns>Default path or a path for current theme</returns>
        private string GetCurrentCSSPath(string cssstyle)
        {
            var currentThemeName = EngineContext.Current.Resolve<IThemeContext>().WorkingThemeName;
            var themesPathCacheKey = EngineContext.Current.Resolve<ICacheKeyService>()
         .PrepareKeyForDefaultCache(ModelCacheEventConsumer.THEMES_PATH_CacheKey, currentThemeName, cssstyle);
            // Uses the same cache key template as GetThemeFilePath, with the style name in place
            // of the file.
            return _cacheManager.Get(themesPathCacheKey, () =>
            {
                var fileProvider = EngineContext.Current.Resolve<INopFileProvider>();
                // For theme "Pavilion" and style "flip", this tries
                // "~/Plugins/MelveVo.CountdownTimer/Content/css/Pavilion/flip.css" first, and then
                // the DefaultClean folder.
                var path = $"{GetDefaultFilesPath()}/Content/css/{currentThemeName}/{cssstyle}.css";
                if (System.IO.File.Exists(fileProvider.MapPath(path)))
                {
                    return path;
                }
                else
                {
                    path = $"{GetDefaultFilesPath()}/Content/css/DefaultClean/{cssstyle}.css";
                }

                // Unlike GetThemeFilePath, this returns an empty string rather than an unchecked
                // fallback when neither stylesheet exists.
                return System.IO.File.Exists(fileProvider.MapPath(path))
                    ? path
                    : "";
            });
        }

        /// <summary>
        /// Prepare countdown settings model
        /// </summary>
        /// <returns>Countdown settings model</returns>
        private CountdownModel PrepareCountdownSettings()
        {
            LogMessage("Preparing... countdown settings...");
            // Titles are localized for the working language and the current store, and the other
            // display options are copied from settings unchanged.
            var countdownModel = new CountdownModel
            {

                CountdownTitle = _localizationService.GetLocalizedSetting(_settings, x => x.CountdownTitle, _workContext.WorkingLanguage.Id, _storeContext.CurrentStore.Id, true, true),
                YearsTitle = _localizationService.GetLocalizedSetting(_settings, x => x.YearsTitle, _workContext.WorkingLanguage.Id, _storeContext.CurrentStore.Id, true, true),
                MonthsTitle = _localizationService.GetLocalizedSetting(_settings, x => x.MonthsTitle, _workContext.WorkingLanguage.Id, _storeContext.CurrentStore.Id, true, true),
                DaysTitle = _localizationService.GetLocalizedSetting(_settings, x => x.DaysTitle, _workContext.WorkingLanguage.Id, _storeContext.CurrentStore.Id, true, true),
                HoursTitle = _localizationService.GetLocalizedSetting(_settings, x => x.HoursTitle, _workContext.WorkingLanguage.Id, _storeContext.CurrentStore.Id, true, true),
                MinutesTitle = _localizationService.GetLocalizedSetting(_settings, x => x.MinutesTitle, _workContext.WorkingLanguage.Id, _storeContext.CurrentStore.Id, true, true),
                SecondsTitle = _localizationService.GetLocalizedSetting(_settings, x => x.SecondsTitle, _workContext.WorkingLanguage.Id, _storeContext.CurrentStore.Id, true, true),
                ClockFace = _settings.ClockFace,
                ShowSeconds = _settings.ShowSeconds,
                Color = _settings.Color,
                BackgroundColor = _settings.BackgroundColor,
                ColorHeadingText = _settings.ColorHeadingText,
                ColorCaptionText = _settings.ColorCaptionText,
                DisplayCountdownCaption = _settings.DisplayCountdownCaption,

            };
            return countdownModel;
        }

        #endregion

        /// <summary>
        /// Invoke public view component as an asynchronous operation.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation</returns>
        public async Task<IViewComponentResult> InvokeAsync()
        {
            // Logged before the license check, so the version is recorded even when nothing is
            // rendered.
            LogMessage($"ZENDATRA: Countdown Timer - {CountdownTimerLicense.PRODUCTVERSION}");
            if (!CountdownTimerLicense.Licensed)
            {
                // An unlicensed plugin renders empty content in place of the widget instead of
                // raising an error.
                return Content("");
            }
            // The view path goes through the theme lookup, so a theme can override the markup, and
            // the model is rebuilt on every invocation.
            return View(GetThemeFilePath("Views/CountdownTimer.View.cshtml"), PrepareCountdownSettings());
        }
    }
}
