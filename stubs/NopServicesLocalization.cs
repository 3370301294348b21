// Stands in for nopCommerce's Nop.Services.Localization: two languages, and locale resources and localized
// settings kept in memory per language.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Nop.Core;
using Nop.Core.Configuration;
using Nop.Core.Domain.Localization;
using Nop.Services.Configuration;

namespace Nop.Services.Localization
{
    /// <summary>
    /// Language service
    /// </summary>
    public interface ILanguageService
    {
        /// <summary>
        /// Gets all languages
        /// </summary>
        IList<Language> GetAllLanguages();
    }

    /// <summary>
    /// The two languages of the example
    /// </summary>
    public class LanguageService : ILanguageService
    {
        /// <summary>
        /// Gets all languages
        /// </summary>
        public IList<Language> GetAllLanguages()
        {
            return new List<Language> { new Language { Id = 1 }, new Language { Id = 2 } };
        }
    }

    /// <summary>
    /// Localization service
    /// </summary>
    public interface ILocalizationService
    {
        /// <summary>
        /// Gets a resource of the working language; the key itself when it is missing
        /// </summary>
        string GetResource(string resourceKey);

        /// <summary>
        /// Gets a resource of a language; when it is missing, the default value, or else the key itself or ""
        /// </summary>
        string GetResource(string resourceKey, int languageId, bool logIfNotFound = true, string defaultValue = "", bool returnEmptyIfNotFound = false);

        /// <summary>
        /// Adds or updates a resource in every language
        /// </summary>
        void AddOrUpdatePluginLocaleResource(string resourceName, string resourceValue);

        /// <summary>
        /// Deletes a resource in every language
        /// </summary>
        void DeletePluginLocaleResource(string resourceName);

        /// <summary>
        /// Deletes the resources whose names start with the prefix
        /// </summary>
        void DeletePluginLocaleResources(string resourceNamePrefix);

        /// <summary>
        /// Gets the localized value of a setting, or its own value when that is missing and returnDefaultValue is set
        /// </summary>
        string GetLocalizedSetting<TSettings>(TSettings settings, Expression<Func<TSettings, string>> keySelector, int languageId, int storeId, bool returnDefaultValue = true, bool ensureTwoPublishedLanguages = true) where TSettings : ISettings, new();

        /// <summary>
        /// Saves the localized value of a setting; an empty value deletes it
        /// </summary>
        void SaveLocalizedSetting<TSettings>(TSettings settings, Expression<Func<TSettings, string>> keySelector, int languageId, string value) where TSettings : ISettings, new();
    }

    /// <summary>
    /// In-memory localization service. It keeps no log, the localized settings are shared by all stores, and with
    /// its two languages there are always two published ones.
    /// </summary>
    public class LocalizationService : ILocalizationService
    {
        private readonly ConcurrentDictionary<(int LanguageId, string Key), string> _resources = new();
        private readonly ConcurrentDictionary<(int LanguageId, string Key), string> _localizedSettings = new();
        private readonly IWorkContext _workContext;
        private readonly ILanguageService _languageService;
        private readonly ISettingService _settingService;

        public LocalizationService(IWorkContext workContext, ILanguageService languageService, ISettingService settingService)
        {
            _workContext = workContext;
            _languageService = languageService;
            _settingService = settingService;
        }

        /// <summary>
        /// Gets a resource of the working language; the key itself when it is missing
        /// </summary>
        public string GetResource(string resourceKey)
        {
            return GetResource(resourceKey, _workContext.WorkingLanguage.Id);
        }

        /// <summary>
        /// Gets a resource of a language; when it is missing, the default value, or else the key itself or ""
        /// </summary>
        public string GetResource(string resourceKey, int languageId, bool logIfNotFound = true, string defaultValue = "", bool returnEmptyIfNotFound = false)
        {
            if (_resources.TryGetValue((languageId, resourceKey.ToLowerInvariant()), out var value))
                return value;

            if (!string.IsNullOrEmpty(defaultValue))
                return defaultValue;

            return returnEmptyIfNotFound ? "" : resourceKey;
        }

        /// <summary>
        /// Adds or updates a resource in every language
        /// </summary>
        public void AddOrUpdatePluginLocaleResource(string resourceName, string resourceValue)
        {
            foreach (var language in _languageService.GetAllLanguages())
                _resources[(language.Id, resourceName.ToLowerInvariant())] = resourceValue;
        }

        /// <summary>
        /// Deletes a resource in every language
        /// </summary>
        public void DeletePluginLocaleResource(string resourceName)
        {
            foreach (var key in _resources.Keys.Where(k => k.Key == resourceName.ToLowerInvariant()))
                _resources.TryRemove(key, out _);
        }

        /// <summary>
        /// Deletes the resources whose names start with the prefix
        /// </summary>
        public void DeletePluginLocaleResources(string resourceNamePrefix)
        {
            foreach (var key in _resources.Keys.Where(k => k.Key.StartsWith(resourceNamePrefix.ToLowerInvariant())))
                _resources.TryRemove(key, out _);
        }

        /// <summary>
        /// Gets the localized value of a setting, or its own value when that is missing and returnDefaultValue is set
        /// </summary>
        public string GetLocalizedSetting<TSettings>(TSettings settings, Expression<Func<TSettings, string>> keySelector, int languageId, int storeId, bool returnDefaultValue = true, bool ensureTwoPublishedLanguages = true) where TSettings : ISettings, new()
        {
            if (_localizedSettings.TryGetValue((languageId, _settingService.GetSettingKey(settings, keySelector)), out var value))
                return value;

            return returnDefaultValue ? keySelector.Compile()(settings) : null;
        }

        /// <summary>
        /// Saves the localized value of a setting; an empty value deletes it
        /// </summary>
        public void SaveLocalizedSetting<TSettings>(TSettings settings, Expression<Func<TSettings, string>> keySelector, int languageId, string value) where TSettings : ISettings, new()
        {
            var key = (languageId, _settingService.GetSettingKey(settings, keySelector));
            if (string.IsNullOrEmpty(value))
                _localizedSettings.TryRemove(key, out _);
            else
                _localizedSettings[key] = value;
        }
    }
}
