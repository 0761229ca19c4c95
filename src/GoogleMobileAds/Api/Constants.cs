namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Position where an ad will map to on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Ad appears at the top of the screen, centered horizontally.
        /// </summary>
        Top, 

        /// <summary>
        /// Ad appears at the bottom of the screen, centered horizontally.
        /// </summary>
        Bottom,

        /// <summary>
        /// Ad appears at the top left of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Ad appears at the top right of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Ad appears at the bottom left of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Ad appears at the bottom right of the screen.
        /// </summary>
        BottomRight,

        /// <summary>
        /// Ad appears at the center of the screen.
        /// </summary>
        Center
    }

    /// <summary>
    /// The Native Ad types supported by the Google Mobile Ads SDK for Unity.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom template native ads.
        /// </summary>
        CustomTemplate
    }
}
