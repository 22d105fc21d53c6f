// Plain stand-in of Unity IAP (UnityEngine.Purchasing): the listener interface the game implements
// and the types it receives.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// What the store tells the game.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    /// <summary>
    /// What the game does with the store once it is initialised.
    /// </summary>
    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(string productId);
    }

    /// <summary>
    /// Store-specific extensions; the stand-in has none.
    /// </summary>
    public interface IExtensionProvider
    {
    }

    /// <summary>
    /// A paid purchase, handed to <see cref="IStoreListener.ProcessPurchase"/>. The stand-in never
    /// makes one by itself: only a test builds one (from a product of the controller) and passes it.
    /// </summary>
    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }
}
