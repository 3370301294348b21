// Stands in for the plugin maker's licence server, which can't be had: it refuses every serial number.
namespace MelveVo.Licensing
{
    /// <summary>
    /// The licence server
    /// </summary>
    public static class LicenseServer
    {
        /// <summary>
        /// Checks a serial number for a store; it is never registered, nor expired
        /// </summary>
        public static bool Verify(string serialNumber, string storeUrl, out bool expired)
        {
            expired = false;
            return false;
        }
    }
}
