namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An interface that processes in-app purchase consumablesoriginating from an overlay ad.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes an in-app purchase item.
        /// </summary>
        /// <param name="purchase">Purchase.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
