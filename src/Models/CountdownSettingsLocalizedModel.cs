/*
 * Holds one language's text for the countdown title and the six unit captions, so the admin form
 * can edit each language separately. Each property takes its label from the same resource key as
 * the matching property of CountdownSettingsModel.
 */
using Nop.Core;
using Nop.Web.Framework.Mvc.ModelBinding;
using Nop.Web.Framework.Models;

namespace MelveVo.Plugin.Misc.CountdownTimer.Models
{
    public class CountdownSettingsLocalizedModel : ILocalizedLocaleModel
    {
        /// <summary>
        /// Tells apart the entries in CountdownSettingsModel.Locales; each entry should carry a
        /// different language id.
        /// </summary>
        public int LanguageId { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.CountdownTitle")]
        public string CountdownTitle { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.YearsTitle")]
        public string YearsTitle { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.MonthsTitle")]
        public string MonthsTitle { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.DaysTitle")]
        public string DaysTitle { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.HoursTitle")]
        public string HoursTitle { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.MinutesTitle")]
        public string MinutesTitle { get; set; }


        [NopResourceDisplayName("Admin.MelveVo.Plugin.Misc.CountdownTimer.CountdownSettings.SecondsTitle")]
        public string SecondsTitle { get; set; }
    }
}
