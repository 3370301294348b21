using MelveVo.Licensing;
using MelveVo.Plugin.Misc.CountdownTimer.Infrastructure.Licensing;
using Nop.Core;
using Nop.Core.Infrastructure;
using Nop.Services.Configuration;

namespace MelveVo.Plugin.Misc.CountdownTimer.Logger
{
    /// <summary>
    /// The registration state of the saved serial number
    /// </summary>
    public class TestDataPlugin
    {
        #region Ctor

        public TestDataPlugin()
        {
            RefreshRegister();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the serial number is registered
        /// </summary>
        public bool IsRegisted { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the registration has expired
        /// </summary>
        public bool IsExpired { get; private set; }

        /// <summary>
        /// Gets the store URL that the serial number is checked for
        /// </summary>
        public string StoreUrl { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Checks the saved serial number with the licence server, and sets the licence state from the answer
        /// </summary>
        public void RefreshRegister()
        {
            var serialNumber = EngineContext.Current.Resolve<ISettingService>().LoadSetting<CountdownSettings>().SerialNumber;
            StoreUrl = EngineContext.Current.Resolve<IWebHelper>().GetStoreLocation();

            var expired = false;
            IsRegisted = !string.IsNullOrEmpty(serialNumber) && LicenseServer.Verify(serialNumber, StoreUrl, out expired);
            IsExpired = expired;
            CountdownTimerLicense.Licensed = IsRegisted && !IsExpired;
        }

        #endregion
    }
}
