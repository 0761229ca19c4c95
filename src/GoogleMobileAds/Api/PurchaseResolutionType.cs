namespace GoogleMobileAds.Api
{
    /// <summary>
    /// In-App purchase Resolution types - Success, Cancelled or Failure.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// An error in AdMob In-App purchase prevented the completion of the in-app transaction.
        /// </summary>
        Failure,

        /// <summary>
        /// The in-app purchase flow succeeded.
        /// </summary>
        Success,

        /// <summary>
        /// The user cancelled the in-app purchase flow.
        /// </summary>
        Cancelled,

        /// <summary>
        /// The ProductId is not valid as determined by IAPProcessor.
        /// </summary>
        InvalidProduct
    }
}
