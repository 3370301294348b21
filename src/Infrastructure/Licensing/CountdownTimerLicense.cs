namespace MelveVo.Plugin.Misc.CountdownTimer.Infrastructure.Licensing
{
    /// <summary>
    /// The plugin's licence state
    /// </summary>
    public static class CountdownTimerLicense
    {
        /// <summary>
        /// The plugin's version, as plugin.json gives it
        /// </summary>
        public const string PRODUCTVERSION = "1.00";

        /// <summary>
        /// Gets a value indicating whether the serial number is registered and not expired; only the registration check sets it
        /// </summary>
        public static bool Licensed { get; internal set; }
    }
}
