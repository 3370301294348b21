/*
 * Runs the example host in memory and drives the plugin through HTTP requests, then reads the
 * host's setting and localization services to see what those requests stored. Each test gets a
 * fresh host, because xUnit builds a new instance of the class per test and Dispose shuts that
 * host down. SaveAsync posts the configure form with the installed defaults, so a test sends only
 * the fields it changes. The tests cover install and uninstall, the configure page, saving with
 * store overrides and localized titles, permissions, the licence gate on the widget, and the debug
 * log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using MelveVo.Plugin.Misc.CountdownTimer.Infrastructure.Licensing;
using MelveVo.Plugin.Misc.CountdownTimer.Logger;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core.Domain.Cms;
using Nop.Core.Domain.Security;
using Nop.Services.Configuration;
using Nop.Services.Localization;
using Nop.Services.Security;
using Xunit;

//the hosts share nopCommerce's static engine and the plugin's licence state, so they run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelveVo.Plugin.Misc.CountdownTimer.Tests
{
    /// <summary>
    /// Tests through the example host, which loads and installs the plugin as nopCommerce does
    /// </summary>
    public class HostTests : IDisposable
    {
        private const string ConfigureUrl = "/Admin/CountdownSettings/Configure";

        private readonly WebApplicationFactory<Program> _factory = new WebApplicationFactory<Program>();
        private readonly HttpClient _client;

        public HostTests()
        {
            // Redirects are not followed, so the debug log test can read the Location header of
            // the redirect itself.
            _client = _factory.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        }

        public void Dispose()
        {
            _factory.Dispose();
        }

        /// <summary>
        /// Resolved on each use from the running host, so a check sees the values that earlier
        /// requests stored.
        /// </summary>
        private ISettingService Settings => _factory.Services.GetRequiredService<ISettingService>();

        private ILocalizationService Localization => _factory.Services.GetRequiredService<ILocalizationService>();

        /// <summary>
        /// Posts the configure form: the installed defaults, with the fields given
        /// </summary>
        private async Task<string> SaveAsync(string query, params (string Name, string Value)[] fields)
        {
            // These values match the installed defaults; fields passed by name replace them, and
            // fields such as Locales[0].CountdownTitle add entries.
            var form = new Dictionary<string, string>
            {
                ["Enabled"] = "true",
                ["ShowOnProductPage"] = "true",
                ["ShowOnProductBox"] = "true",
                ["WidgetZoneProductPage"] = "productdetails_bottom",
                ["WidgetZoneProductBox"] = "productbox_addinfo_after",
                ["DisplayCountdownCaption"] = "1",
                ["MinutesTitle"] = "MIN",
                ["SecondsTitle"] = "SEC",
                ["ShowSeconds"] = "true"
            };
            foreach (var (name, value) in fields)
                form[name] = value;

            // Returns the body whatever the status, since after a save the configure page is
            // rendered again with its notices.
            var response = await _client.PostAsync(ConfigureUrl + query, new FormUrlEncodedContent(form));
            return await response.Content.ReadAsStringAsync();
        }

        [Fact]
        public async Task Start_InstallsThePlugin_UninstallRemovesIt_InstallBringsItBack()
        {
            const string resource = "Plugins.MelveVo.Countdown.SettingsSaved";
            // Three traces of an install: a value of its own for all stores, the system name among
            // the active widgets, and a resource that resolves to something other than its key.
            // GetResource returns the key itself when the resource is missing.
            void AssertInstalled(bool installed)
            {
                Assert.Equal(installed, Settings.SettingExists(new CountdownSettings(), x => x.WidgetZoneProductPage));
                Assert.Equal(installed, Settings.LoadSetting<WidgetSettings>().ActiveWidgetSystemNames.Contains("MelveVo.Countdown"));
                Assert.Equal(installed, Localization.GetResource(resource) != resource);
            }

            // The home page links to the configure page once the host has started, and the plugin
            // has been installed at start.
            Assert.Contains("href=\"http://localhost/Admin/CountdownSettings/Configure\"", await _client.GetStringAsync("/"));
            Assert.Equal("productdetails_bottom", Settings.LoadSetting<CountdownSettings>().WidgetZoneProductPage);
            AssertInstalled(true);

            await _client.PostAsync("/Home/Uninstall", null);
            AssertInstalled(false);

            await _client.PostAsync("/Home/Install", null);
            AssertInstalled(true);
        }

        [Fact]
        public async Task Configure_ShowsTheDefaultsAndTheNotRegisteredNotice()
        {
            var page = await _client.GetStringAsync(ConfigureUrl);

            // The label comes from a locale resource and the value from the installed defaults; no
            // serial number has been accepted yet.
            Assert.Contains("<label for=\"CountdownTitle\">Countdown title</label>", page);
            Assert.Contains("value=\"Countdown to the end of sales\"", page);
            Assert.Contains("<div class=\"alert alert-error\">The plugin is not registered", page);
        }

        [Fact]
        public async Task Configure_SavesTheValuesTheLocalizedTitlesAndTheStoreOverrides()
        {
            // A negative day count is expected to be stored as 0, and the serial number with its
            // spaces trimmed.
            var page = await SaveAsync("", ("CountdownTitle", "Sale ends"), ("Color", "#FF0000"), ("ClockFace", "FlipClock"),
                ("SkipSpecialPriceMoreThanDays", "-5"), ("SerialNumber", " ABC-123 "),
                ("Locales[0].LanguageId", "1"), ("Locales[0].CountdownTitle", "Sale ends soon"));

            Assert.Contains("<div class=\"alert alert-success\">The settings have been saved.</div>", page);
            Assert.Contains("id=\"SkipSpecialPriceMoreThanDays\" name=\"SkipSpecialPriceMoreThanDays\" type=\"number\" value=\"0\"", page);
            var saved = Settings.LoadSetting<CountdownSettings>();
            Assert.Equal(("Sale ends", "#FF0000", "FlipClock", 0, "ABC-123"), (saved.CountdownTitle, saved.Color, saved.ClockFace, saved.SkipSpecialPriceMoreThanDays, saved.SerialNumber));
            // With returnDefaultValue false a missing localized value gives null, so this match
            // shows language 1's title was really saved and is not the plain title.
            Assert.Equal("Sale ends soon", Localization.GetLocalizedSetting(saved, x => x.CountdownTitle, 1, 0, false, false));
            //the licence server refuses the serial number
            Assert.Contains("The plugin is not registered", page);

            // With the override flag, store 1 gets its own colour while the all-stores colour
            // stays #FF0000.
            await SaveAsync("?storeScope=1", ("Color", "#00FF00"), ("Color_OverrideForStore", "true"));
            Assert.Equal(("#00FF00", "#FF0000"), (Settings.LoadSetting<CountdownSettings>(1).Color, Settings.LoadSetting<CountdownSettings>(0).Color));

            // Without the flag, store 1's own value is expected to go, so loading store 1 falls
            // back to the all-stores value.
            await SaveAsync("?storeScope=1", ("Color", "#00FF00"));
            Assert.Equal("#FF0000", Settings.LoadSetting<CountdownSettings>(1).Color);
        }

        [Fact]
        public async Task Configure_WithoutManageSettings_IsDenied()
        {
            // A host derived from this one in which every permission is refused; using disposes it
            // at the end of the test.
            using var factory = _factory.WithWebHostBuilder(builder => builder.ConfigureTestServices(services => services.AddSingleton<IPermissionService, NoPermissions>()));
            var client = factory.CreateClient();

            Assert.Equal(HttpStatusCode.Forbidden, (await client.GetAsync(ConfigureUrl)).StatusCode);
            var posted = await client.PostAsync(ConfigureUrl, new FormUrlEncodedContent(new Dictionary<string, string> { ["CountdownTitle"] = "Sale ends" }));
            Assert.Equal(HttpStatusCode.Forbidden, posted.StatusCode);
            // The refused post must leave the installed title unchanged.
            Assert.Equal("Countdown to the end of sales", factory.Services.GetRequiredService<ISettingService>().LoadSetting<CountdownSettings>().CountdownTitle);
        }

        [Fact]
        public async Task Widget_IsGatedByTheLicence_AndShowsTheSavedSettings()
        {
            await SaveAsync("", ("CountdownTitle", "Sale ends"), ("ColorHeadingText", "#123456"), ("DisplayCountdownCaption", "2"), ("ShowSeconds", "false"));
            // Without a licence the widget is expected to render nothing, though the settings were
            // saved.
            Assert.DoesNotContain("countdown-timer", await _client.GetStringAsync("/"));

            // Sets the static licence flag that every host in this process shares.
            CountdownTimerLicense.Licensed = true;
            var page = await _client.GetStringAsync("/");
            Assert.Contains("<div class=\"countdown-title\" style=\"color: #123456\">Sale ends</div>", page);
            // Caption mode 2 is expected to show the minutes caption, and ShowSeconds false to
            // hide the seconds one.
            Assert.Contains(">MIN</span>", page);
            Assert.DoesNotContain(">SEC</span>", page);

            await SaveAsync("", ("CountdownTitle", "Sale ends"), ("DisplayCountdownCaption", "0"), ("Locales[0].LanguageId", "1"), ("Locales[0].CountdownTitle", "Sale ends soon"));
            // Set again after the save, so the check does not depend on what the save does to the
            // licence state.
            CountdownTimerLicense.Licensed = true;
            page = await _client.GetStringAsync("/");
            // Language 1's localized title is expected in place of the plain one, and caption mode
            // 0 hides the captions.
            Assert.Contains(">Sale ends soon</div>", page);
            Assert.DoesNotContain(">MIN</span>", page);
        }

        [Fact]
        public async Task DebugLog_IsWrittenDownloadedAndCleared()
        {
            const string logUrl = "/Admin/CountdownSettings/GetLogFile";
            // Starts without a log file; with none, the download is expected to redirect to the
            // configure page.
            File.Delete(new FNSLogger(false).GetLogFilePath());
            Assert.Equal(ConfigureUrl, (await _client.GetAsync(logUrl)).Headers.Location?.ToString());

            // Turns on debug logging, then renders the home page so that the widget writes a line
            // with the product version.
            await SaveAsync("", ("showDebugInfo", "true"));
            await _client.GetStringAsync("/");
            Assert.Contains("Countdown Timer - " + CountdownTimerLicense.PRODUCTVERSION, await _client.GetStringAsync(logUrl));

            // Clearing redirects back to the configure page and leaves the log empty.
            Assert.Equal(ConfigureUrl, (await _client.GetAsync("/Admin/CountdownSettings/ClearLogFile")).Headers.Location?.ToString());
            Assert.Equal("", await _client.GetStringAsync(logUrl));
        }

        /// <summary>
        /// Refuses every permission it is asked for.
        /// </summary>
        private class NoPermissions : IPermissionService
        {
            public bool Authorize(PermissionRecord permission)
            {
                return false;
            }
        }
    }
}
