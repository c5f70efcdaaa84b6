namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Interface to a type which can act as a processor for an
    /// ICustomInAppPurchase.  Interface to process, verify, and update the
    /// ICustomInAppPurchase you received through the IDefaultInAppPurchaseProcessor.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor {

        /// <summary>
        /// Reports an ICustomInAppPurchase to an consumer using the appropriate
        /// UI framework.
        /// </summary>
        /// <param name="purchase">ICustomInAppPurchase to process.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
