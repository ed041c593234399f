using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Class that holds the ad failed to load event arguments passed
    /// to OnAdFailedToLoad.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the error message describing why the ad failed to load.
        /// </summary>
        public string Message { get; set; }
    }
}
