// Stands in for nopCommerce's Nop.Web.Framework and the admin mapping extensions of Nop.Web.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Nop.Core.Configuration;
using Nop.Core.Infrastructure;
using Nop.Core.Infrastructure.Mapper;
using Nop.Services.Localization;
using Nop.Web.Framework.Models;

namespace Nop.Web.Framework
{
    /// <summary>
    /// Area names
    /// </summary>
    public static class AreaNames
    {
        public const string Admin = "Admin";
    }
}

namespace Nop.Web.Framework.Components
{
    /// <summary>
    /// The base of the view components
    /// </summary>
    public abstract class NopViewComponent : ViewComponent
    {
    }
}

namespace Nop.Web.Framework.Controllers
{
    /// <summary>
    /// The base of the plugins' controllers
    /// </summary>
    public abstract class BasePluginController : Controller
    {
        /// <summary>
        /// Answers a request that the customer has no permission for
        /// </summary>
        protected virtual IActionResult AccessDeniedView()
        {
            return StatusCode(StatusCodes.Status403Forbidden);
        }

        /// <summary>
        /// Adds a locale model for each language
        /// </summary>
        protected virtual void AddLocales<TLocalizedModelLocal>(ILanguageService languageService, IList<TLocalizedModelLocal> locales, Action<TLocalizedModelLocal, int> configure)
            where TLocalizedModelLocal : ILocalizedLocaleModel, new()
        {
            foreach (var language in languageService.GetAllLanguages())
            {
                var locale = new TLocalizedModelLocal { LanguageId = language.Id };
                configure(locale, language.Id);
                locales.Add(locale);
            }
        }
    }
}

namespace Nop.Web.Framework.Models
{
    /// <summary>
    /// The base of the models
    /// </summary>
    public class BaseNopModel
    {
        public Dictionary<string, object> CustomProperties { get; set; } = new Dictionary<string, object>();
    }

    /// <summary>
    /// A model with localized values
    /// </summary>
    public interface ILocalizedModel<TLocalizedModel>
    {
        IList<TLocalizedModel> Locales { get; set; }
    }

    /// <summary>
    /// The localized values of a model in one language
    /// </summary>
    public interface ILocalizedLocaleModel
    {
        int LanguageId { get; set; }
    }

    /// <summary>
    /// A settings model
    /// </summary>
    public interface ISettingsModel
    {
        int ActiveStoreScopeConfiguration { get; set; }
    }
}

namespace Nop.Web.Framework.Mvc.Filters
{
    /// <summary>
    /// Marks an admin controller; the example's admin is always signed in
    /// </summary>
    public class AuthorizeAdminAttribute : Attribute
    {
    }
}

namespace Nop.Web.Framework.Mvc.ModelBinding
{
    /// <summary>
    /// A display name read from the locale resources
    /// </summary>
    public class NopResourceDisplayNameAttribute : DisplayNameAttribute
    {
        public NopResourceDisplayNameAttribute(string resourceKey)
        {
            ResourceKey = resourceKey;
        }

        /// <summary>
        /// Gets the resource key
        /// </summary>
        public string ResourceKey { get; }

        /// <summary>
        /// Gets the resource of the working language
        /// </summary>
        public override string DisplayName => EngineContext.Current.Resolve<ILocalizationService>().GetResource(ResourceKey);
    }
}

namespace Nop.Web.Framework.Themes
{
    /// <summary>
    /// Theme context
    /// </summary>
    public interface IThemeContext
    {
        string WorkingThemeName { get; }
    }

    /// <summary>
    /// Theme context of the example, with nopCommerce's default theme
    /// </summary>
    public class ThemeContext : IThemeContext
    {
        public string WorkingThemeName => "DefaultClean";
    }
}

namespace Nop.Web.Areas.Admin.Infrastructure.Mapper.Extensions
{
    /// <summary>
    /// Maps settings to their models and back, through the host's mapper
    /// </summary>
    public static class MappingExtensions
    {
        /// <summary>
        /// Maps settings to a settings model
        /// </summary>
        public static TModel ToSettingsModel<TModel>(this ISettings settings) where TModel : BaseNopModel, ISettingsModel
        {
            return AutoMapperConfiguration.Mapper.Map<TModel>(settings);
        }

        /// <summary>
        /// Maps a settings model onto the settings
        /// </summary>
        public static TSettings ToSettings<TSettings, TModel>(this TModel model, TSettings settings) where TSettings : class, ISettings, new() where TModel : BaseNopModel, ISettingsModel
        {
            return AutoMapperConfiguration.Mapper.Map(model, settings);
        }
    }
}
