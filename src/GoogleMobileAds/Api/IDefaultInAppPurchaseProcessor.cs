namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Default in-app purchase processor interface.  Implementing
    /// IDefaultInAppPurchaseProcessor allows a consumer to intercept and purchase and process
    /// it using the app or library logic of their choice.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {

        /// <summary>
        /// Gets the android public key.
        /// 
        /// Typically used with lvl.
        /// </summary>
        /// <value>The android public key.</value>
        string AndroidPublicKey { get; }

        /// <summary>
        /// Process a result for a recently completed purchase.
        /// 
        /// Verify and update according to your store and purchase logic. 
        /// </summary>
        /// <param name="result">IInAppPurchaseResult to process.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Whether the processor believes that the the specified sku is a 
        /// valid purchase.
        /// 
        /// Hook for lvl android for the purpose of ignoring resell.
        /// </summary>
        /// <returns><c>true</c>, if the purchase is valid, <c>false</c> otherwise.</returns>
        /// <param name="sku">Sku.</param>
        bool IsValidPurchase(string sku);
    }
}
