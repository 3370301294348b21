using Nop.Web.Framework.Models;

namespace MelveVo.Plugin.Misc.CountdownTimer.Models
{
    public class CountdownModel : BaseNopModel
    {
        public int ProductId { get; set; }

        public int TotalSeconds { get; set; }

        public DisplayCountdownValues DisplayCountdownCaption { get; set; }

        /// <summary>
        /// The default value is "Countdown to the end of sales".
        /// </summary>
        public string CountdownTitle { get; set; }

        /// <summary>
        /// The default value is "YEARS".
        /// </summary>
        public string YearsTitle { get; set; }

        /// <summary>
        /// The default value is "MONTHS".
        /// </summary>
        public string MonthsTitle { get; set; }

        /// <summary>
        /// The default value is "DAYS".
        /// </summary>
        public string DaysTitle { get; set; }

        /// <summary>
        /// The default value is "HOURS".
        /// </summary>
        public string HoursTitle { get; set; }

        /// <summary>
        /// The default value is "MIN".
        /// </summary>
        public string MinutesTitle { get; set; }

        /// <summary>
        /// The default value is "SEC".
        /// </summary>
        public string SecondsTitle { get; set; }

        /// <summary>
        /// Widget display design. Default value is HourCounter.
        /// </summary>
        public string ClockFace { get; set; }

        /// <summary>
        /// To show seconds. Default value is True.
        /// </summary>
        public bool ShowSeconds { get; set; }

        /// <summary>
        /// Initial color widget. Default value is '#000000'.
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// Initial background widget. Default value is '#FFFFFF'.
        /// </summary>
        public string BackgroundColor { get; set; }

        /// <summary>
        /// Color heading text. Default value is '#000000'.
        /// </summary>
        public string ColorHeadingText { get; set; }

        /// <summary>
        /// Color caption text. Default value is '#000000'.
        /// </summary>
        public string ColorCaptionText { get; set; }

        /// <summary>
        /// For add css inline.
        /// </summary>
        public string CSSStyle { get; set; }

        /// <summary>
        /// The path on website. Only CSS.
        /// </summary>
        public string CSSStyleFile { get; set; }

        /// <summary>
        /// The path on website. Only CSS.
        /// </summary>
        public string CSSStyleRtlFile { get; set; }
    }
}
