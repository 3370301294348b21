using Nop.Core.Caching;

namespace MelveVo.Plugin.Misc.CountdownTimer.Infrastructure.Cache
{
    /// <summary>
    /// The plugin's cache keys
    /// </summary>
    public static class ModelCacheEventConsumer
    {
        /// <summary>
        /// Key for the path of a theme file
        /// </summary>
        /// <remarks>
        /// {0} : theme name
        /// {1} : file
        /// </remarks>
        public static CacheKey THEMES_PATH_CacheKey => new CacheKey("MelveVo.countdown.themes.path-{0}-{1}");
    }
}
