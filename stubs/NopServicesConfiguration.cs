// Stands in for nopCommerce's Nop.Services.Configuration: settings kept in memory as text per key and store.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using Nop.Core.Configuration;

namespace Nop.Services.Configuration
{
    /// <summary>
    /// Setting service
    /// </summary>
    public interface ISettingService
    {
        /// <summary>
        /// Loads a settings class for a store; a store's value overrides the all-stores value (store 0)
        /// </summary>
        T LoadSetting<T>(int storeId = 0) where T : ISettings, new();

        /// <summary>
        /// Loads a settings class for a store
        /// </summary>
        ISettings LoadSetting(Type type, int storeId = 0);

        /// <summary>
        /// Saves every property of a settings class
        /// </summary>
        void SaveSetting<T>(T settings, int storeId = 0) where T : ISettings, new();

        /// <summary>
        /// Saves one property of a settings class
        /// </summary>
        void SaveSetting<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, int storeId = 0, bool clearCache = true) where T : ISettings, new();

        /// <summary>
        /// Saves one property for the store when it is overridden there (or for all stores), else deletes the store's value
        /// </summary>
        void SaveSettingOverridablePerStore<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, bool overrideForStore, int storeId = 0, bool clearCache = true) where T : ISettings, new();

        /// <summary>
        /// Gets a value indicating whether the property has a value of its own for the store
        /// </summary>
        bool SettingExists<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, int storeId = 0) where T : ISettings, new();

        /// <summary>
        /// Deletes every value of a settings class, in all stores
        /// </summary>
        void DeleteSetting<T>() where T : ISettings, new();

        /// <summary>
        /// Clears the settings cache
        /// </summary>
        void ClearCache();

        /// <summary>
        /// Gets the key of a property of a settings class
        /// </summary>
        string GetSettingKey<TSettings, T>(TSettings settings, Expression<Func<TSettings, T>> keySelector) where TSettings : ISettings, new();
    }

    /// <summary>
    /// In-memory setting service; it reads the values themselves, so it holds no cache
    /// </summary>
    public class SettingService : ISettingService
    {
        private readonly ConcurrentDictionary<(string Key, int StoreId), string> _settings = new();

        /// <summary>
        /// Loads a settings class for a store; a store's value overrides the all-stores value (store 0)
        /// </summary>
        public T LoadSetting<T>(int storeId = 0) where T : ISettings, new()
        {
            return (T)LoadSetting(typeof(T), storeId);
        }

        /// <summary>
        /// Loads a settings class for a store
        /// </summary>
        public ISettings LoadSetting(Type type, int storeId = 0)
        {
            var settings = (ISettings)Activator.CreateInstance(type);
            foreach (var property in type.GetProperties().Where(p => p.CanWrite))
            {
                var key = GetKey(type, property.Name);
                if (_settings.TryGetValue((key, storeId), out var value) || _settings.TryGetValue((key, 0), out value))
                    property.SetValue(settings, JsonSerializer.Deserialize(value, property.PropertyType));
            }

            return settings;
        }

        /// <summary>
        /// Saves every property of a settings class
        /// </summary>
        public void SaveSetting<T>(T settings, int storeId = 0) where T : ISettings, new()
        {
            foreach (var property in typeof(T).GetProperties().Where(p => p.CanWrite))
                _settings[(GetKey(typeof(T), property.Name), storeId)] = JsonSerializer.Serialize(property.GetValue(settings), property.PropertyType);
        }

        /// <summary>
        /// Saves one property of a settings class
        /// </summary>
        public void SaveSetting<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, int storeId = 0, bool clearCache = true) where T : ISettings, new()
        {
            _settings[(GetSettingKey(settings, keySelector), storeId)] = JsonSerializer.Serialize(keySelector.Compile()(settings));
        }

        /// <summary>
        /// Saves one property for the store when it is overridden there (or for all stores), else deletes the store's value
        /// </summary>
        public void SaveSettingOverridablePerStore<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, bool overrideForStore, int storeId = 0, bool clearCache = true) where T : ISettings, new()
        {
            if (overrideForStore || storeId == 0)
                SaveSetting(settings, keySelector, storeId, clearCache);
            else
                _settings.TryRemove((GetSettingKey(settings, keySelector), storeId), out _);
        }

        /// <summary>
        /// Gets a value indicating whether the property has a value of its own for the store
        /// </summary>
        public bool SettingExists<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, int storeId = 0) where T : ISettings, new()
        {
            return _settings.ContainsKey((GetSettingKey(settings, keySelector), storeId));
        }

        /// <summary>
        /// Deletes every value of a settings class, in all stores
        /// </summary>
        public void DeleteSetting<T>() where T : ISettings, new()
        {
            var prefix = typeof(T).Name.ToLowerInvariant() + ".";
            foreach (var key in _settings.Keys.Where(k => k.Key.StartsWith(prefix)))
                _settings.TryRemove(key, out _);
        }

        /// <summary>
        /// Clears the settings cache; there is none to clear
        /// </summary>
        public void ClearCache()
        {
        }

        /// <summary>
        /// Gets the key of a property of a settings class
        /// </summary>
        public string GetSettingKey<TSettings, T>(TSettings settings, Expression<Func<TSettings, T>> keySelector) where TSettings : ISettings, new()
        {
            return GetKey(typeof(TSettings), ((MemberExpression)keySelector.Body).Member.Name);
        }

        private static string GetKey(Type type, string propertyName)
        {
            return $"{type.Name}.{propertyName}".ToLowerInvariant();
        }
    }
}
