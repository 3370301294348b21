/*
 * Carries the plugin's admin configuration form. Most values mirror a CountdownSettings property
 * and have a paired _OverrideForStore flag, which records whether that value is set for the store
 * in ActiveStoreScopeConfiguration. The Available lists hold the dropdown options for zones, clock
 * faces and caption modes, and Locales holds per-language captions. The form fills and reads these
 * properties, but mapping them to and from CountdownSettings is not done here.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Nop.Web.Framework;
using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;
using System.Collections.Generic;

namespace MelveVo.Plugin.Misc.CountdownTimer.Models
{
    public class CountdownSettingsModel : BaseNopModel, ILocalizedModel<CountdownSettingsLocalizedModel>, ISettingsModel
    {
        /// <summary>
        /// Every list starts empty instead of null, so a view can loop over one before any options
        /// are added.
        /// </summary>
        public CountdownSettingsModel()
        {
            AvailableWidgetsProductPage = new List<SelectListItem>();
            AvailableWidgetsProductBox = new List<SelectListItem>();
            AvailableClockFaces = new List<SelectListItem>();
            Locales = new List<CountdownSettingsLocalizedModel>();
            AvailableDisplayCountdownValues = new List<SelectListItem>();
        }

        /// <summary>
        /// Names the store scope that all the _OverrideForStore flags refer to.
        /// </summary>
        public int ActiveStoreScopeConfiguration { get; set; }

        public bool IsRegisted { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.Enabled")]
        public bool Enabled { get; set; }
        /// <summary>
        /// Each _OverrideForStore flag belongs to the property declared just above it and has no
        /// meaning apart from ActiveStoreScopeConfiguration.
        /// </summary>
        public bool Enabled_OverrideForStore { get; set; }

        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.ShowOnProductPage")]
        public bool ShowOnProductPage { get; set; }
        public bool ShowOnProductPage_OverrideForStore { get; set; }

        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.ShowOnProductBox")]
        public bool ShowOnProductBox { get; set; }
        public bool ShowOnProductBox_OverrideForStore { get; set; }

        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.WidgetZoneProductPage")]
        public string WidgetZoneProductPage { get; set; }
        public bool WidgetZoneProductPage_OverrideForStore { get; set; }

        /// <summary>
        /// Dropdown options for WidgetZoneProductPage; the model itself does not check that the
        /// chosen value appears in this list.
        /// </summary>
        public IList<SelectListItem> AvailableWidgetsProductPage { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.WidgetZoneProductBox")]
        public string WidgetZoneProductBox { get; set; }
        public bool WidgetZoneProductBox_OverrideForStore { get; set; }

        /// <summary>
        /// Dropdown options for WidgetZoneProductBox, kept separate from the product page list so
        /// the two zones can offer different choices.
        /// </summary>
        public IList<SelectListItem> AvailableWidgetsProductBox { get; set; }



        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.DisplayCountdownHeading")]
        public int DisplayCountdownHeading { get; set; }

        public bool DisplayCountdownHeading_OverrideForStore { get; set; }



        /// <summary>
        /// This is an int here, while CountdownSettings and CountdownModel use
        /// DisplayCountdownValues, so each mapping between them needs a cast.
        /// </summary>
        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.DisplayCountdownCaption")]
        public int DisplayCountdownCaption { get; set; }

        public bool DisplayCountdownCaption_OverrideForStore { get; set; }

        /// <summary>
        /// Options for DisplayCountdownCaption; their values must be parseable as the int that is
        /// bound above.
        /// </summary>
        public IList<SelectListItem> AvailableDisplayCountdownValues { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.CountdownTitle")]
        public string CountdownTitle { get; set; }

        public bool CountdownTitle_OverrideForStore { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.YearsTitle")]
        public string YearsTitle { get; set; }

        public bool YearsTitle_OverrideForStore { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.MonthsTitle")]
        public string MonthsTitle { get; set; }

        public bool MonthsTitle_OverrideForStore { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.DaysTitle")]
        public string DaysTitle { get; set; }

        public bool DaysTitle_OverrideForStore { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.HoursTitle")]
        public string HoursTitle { get; set; }

        public bool HoursTitle_OverrideForStore { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.MinutesTitle")]
        public string MinutesTitle { get; set; }

        public bool MinutesTitle_OverrideForStore { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.SecondsTitle")]
        public string SecondsTitle { get; set; }

        public bool SecondsTitle_OverrideForStore { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.ClockFace")]
        public string ClockFace { get; set; }

        public bool ClockFace_OverrideForStore { get; set; }

        /// <summary>
        /// Dropdown options for ClockFace; the install-time default is "HourCounter".
        /// </summary>
        public IList<SelectListItem> AvailableClockFaces { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.ShowSeconds")]
        public bool ShowSeconds { get; set; }

        public bool ShowSeconds_OverrideForStore { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.Color")]
        public string Color { get; set; }

        public bool Color_OverrideForStore { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.BackgroundColor")]
        public string BackgroundColor { get; set; }

        public bool BackgroundColor_OverrideForStore { get; set; }



        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.ColorHeadingText")]
        public string ColorHeadingText { get; set; }

        public bool ColorHeadingText_OverrideForStore { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.ColorCaptionText")]
        public string ColorCaptionText { get; set; }

        public bool ColorCaptionText_OverrideForStore { get; set; }



        /// <summary>
        /// Install saves 99 here. The value is an int with no range check in this model.
        /// </summary>
        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.SkipSpecialPriceMoreThanDays")]
        public int SkipSpecialPriceMoreThanDays { get; set; }

        public bool SkipSpecialPriceMoreThanDays_OverrideForStore { get; set; }


        /// <summary>
        /// SerialNumber, showDebugInfo and StoreUrl have no _OverrideForStore partner, unlike the
        /// values above them.
        /// </summary>
        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.SerialNumber")]
        public string SerialNumber { get; set; }

        
        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.showDebugInfo")]
        public bool showDebugInfo { get; set; }


        /// <summary>
        /// Has no counterpart in CountdownSettings, so it is shown on the form only and never saved
        /// with the settings.
        /// </summary>
        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.StoreUrl")]
        public string StoreUrl { get; set; }

        /// <summary>
        /// One CountdownSettingsLocalizedModel per language, matched by LanguageId.
        /// </summary>
        public IList<CountdownSettingsLocalizedModel> Locales { get; set; }
    }
}
