using System;

namespace GoogleMobileAds.Api
{
    // Arguments passed when an ad fails to load.
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// Returns a string descriping the reason an ad failed to load.
        public string Message { get; set; }
    }
}
