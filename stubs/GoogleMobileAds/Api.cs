// Stand-in for the ads plugin's types (GoogleMobileAds.Api), which no registry serves: empty
// classes, since no member of them is called.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class AdSize
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
