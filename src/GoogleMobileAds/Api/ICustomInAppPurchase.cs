namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A base interface needed for any item that offers in-app purchase functionality.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the ProductId associated with the in-app purchase item.
        /// </summary>
        /// <value>The product identifier.</value>
        string ProductId { get; }

        /// <summary>
        /// Tells AdMob the resolution of the in-app purchase item.
        /// </summary>
        /// <param name="resolution">The resolution of the purchase, Success, Failed or Cancelled.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
