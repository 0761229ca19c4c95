namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An interface that processes in-app purchase consumablesusing built in AdMob In-App Purchase checkout.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes an in-app purchase item.
        /// </summary>
        /// <param name="result">The Result object containing informaiton about the in-app purchase item.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Determines if a product id is a valid purchase.
        /// </summary>
        /// <returns><c>true</c> if is valid purchase the specified sku; otherwise, <c>false</c>.</returns>
        /// <param name="sku">The ProductId of the in-app purchase item being verified.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the android public key.
        /// </summary>
        /// <value>The android public key.</value>
        string AndroidPublicKey { get; }
    }
}
