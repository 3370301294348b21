using Nop.Core.Configuration;

namespace MelveVo.Plugin.Misc.CountdownTimer
{
    public class CountdownSettings : ISettings
    {
        /// <summary>
        /// Enable or disable the extension module. Default value is True.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Default value is True.
        /// </summary>
        public bool ShowOnProductPage { get; set; }

        /// <summary>
        /// Default value is True.
        /// </summary>
        public bool ShowOnProductBox { get; set; }

        /// <summary>
        /// Where to show on product page. Default value "productdetails_bottom"
        /// </summary>
        public string WidgetZoneProductPage { get; set; }

        /// <summary>
        /// Where to show on the product card. Default value is "productbox_addinfo_after".
        /// </summary>
        public string WidgetZoneProductBox { get; set; }

        /// <summary>
        /// The "Countdown until the end of sales" heading. Default value is 0.
        /// </summary>
        public int DisplayCountdownHeading { get; set; }

        /// <summary>
        /// Default value is ShowOnProductPage.
        /// </summary>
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
        /// To display a counter if the discount is for a long time. Default value is 99.
        /// </summary>
        public int SkipSpecialPriceMoreThanDays { get; set; }

        /// <summary>
        /// The serial number of the work. Default value is '' (empty).
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Allows you to output debugging information. Default value is false.
        /// </summary>
        public bool showDebugInfo { get; set; }
    }
}
