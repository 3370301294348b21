/*
 * Checks how the plugin's widget zones follow its settings, building the plugin straight from a
 * settings object with no host.
 */
using System.Collections.Generic;
using Xunit;

namespace MelveVo.Plugin.Misc.CountdownTimer.Tests
{
    public class CountdownPluginTests
    {
        /// <summary>
        /// Builds a plugin around the given switches and zone names and returns the zones it
        /// reports; its first constructor argument is left null.
        /// </summary>
        private static IList<string> Zones(bool enabled, bool onPage, string pageZone, bool onBox, string boxZone)
        {
            return new CountdownPlugin(null, new CountdownSettings
            {
                Enabled = enabled,
                ShowOnProductPage = onPage,
                WidgetZoneProductPage = pageZone,
                ShowOnProductBox = onBox,
                WidgetZoneProductBox = boxZone
            }).GetWidgetZones();
        }

        [Fact]
        public void GetWidgetZones_FollowsTheSwitchesAndZones()
        {
            Assert.Empty(Zones(false, true, "page", true, "box"));
            // Both zones are expected, box before page.
            Assert.Equal(new[] { "box", "page" }, Zones(true, true, "page", true, "box"));
            Assert.Equal(new[] { "page" }, Zones(true, true, "page", false, "box"));
            // A zone name of only spaces is expected to be dropped, and the same zone named twice
            // to be listed once.
            Assert.Equal(new[] { "box" }, Zones(true, true, " ", true, "box"));
            Assert.Equal(new[] { "zone" }, Zones(true, true, "zone", true, "zone"));
        }
    }
}
