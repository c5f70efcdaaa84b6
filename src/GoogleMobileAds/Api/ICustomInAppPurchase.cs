using System;
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Type to work with other in-app purchase libraries such as Stan's
    /// assets.  Exposes basic setters to create a valid Consumable purchase.
    /// Implement a ICustomInAppPurchaseProcessor to consume the purchase.
    /// As indicated by the &quot;Custom&quot; name these purchase types are
    /// not backed by the purchase services involved with any underlying
    /// platform.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets a valid managed product identifier that will enable the
        /// system to associate this purchase with an In-app purchase product
        /// expressed in the Admob UI and reported from the Admob online
        /// endpoints.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution of this given purchase, such as if the
        /// given purchase is verified as valid by the handling code and has
        /// been granted.
        /// </summary>
        /// <param name="resolution">Purchase resolution.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
