// Stand-in for Plugin.InAppBilling (not served here) and the store behind it. It answers unpaid:
// it lists no purchases, has no product details and completes no purchase. Only a test's own call
// to RecordOwnedProduct makes a product owned.
namespace Plugin.InAppBilling
{
    public enum ItemType { InAppPurchase, Subscription }

    public enum PurchaseState { Unknown, Purchased, Canceled, Pending }

    public class InAppBillingPurchase
    {
        public string? ProductId { get; set; }
        public string? TransactionIdentifier { get; set; }
        public PurchaseState State { get; set; }
    }

    public class InAppBillingProduct
    {
        public string? Name { get; set; }
        public string? Description { get; set; }
        public string? ProductId { get; set; }
        public string? LocalizedPrice { get; set; }
        public string? CurrencyCode { get; set; }
        public long MicrosPrice { get; set; }
    }

    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(string message) : base(message) { }
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync();
        Task DisconnectAsync();
        Task<InAppBillingPurchase?> PurchaseAsync(string productId, ItemType itemType);
        Task<IEnumerable<(string Id, bool Success)>> FinalizePurchaseAsync(string[] transactionIdentifier);
        Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
        Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, string[] productIds);
    }

    public static class CrossInAppBilling
    {
        public static bool IsSupported => true;
        public static IInAppBilling Current { get; } = new StoreStandIn();
    }

    public class StoreStandIn : IInAppBilling
    {
        readonly List<(string ProductId, ItemType ItemType)> owned = new();

        /// <summary>For tests only: the store records the product as owned.</summary>
        public void RecordOwnedProduct(string productId, ItemType itemType)
        {
            lock (owned) owned.Add((productId, itemType));
        }

        /// <summary>For tests only: the store forgets the products recorded as owned.</summary>
        public void ForgetOwnedProducts()
        {
            lock (owned) owned.Clear();
        }

        public Task<bool> ConnectAsync() => Task.FromResult(true);
        public Task DisconnectAsync() => Task.CompletedTask;

        /// <summary>The buyer does not pay: no purchase comes back.</summary>
        public Task<InAppBillingPurchase?> PurchaseAsync(string productId, ItemType itemType) => Task.FromResult<InAppBillingPurchase?>(null);

        public Task<IEnumerable<(string Id, bool Success)>> FinalizePurchaseAsync(string[] transactionIdentifier) =>
            Task.FromResult(transactionIdentifier.Select(id => (id, false)));

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        {
            lock (owned)
                return Task.FromResult<IEnumerable<InAppBillingPurchase>>(owned.Where(p => p.ItemType == itemType)
                    .Select(p => new InAppBillingPurchase { ProductId = p.ProductId, TransactionIdentifier = p.ProductId, State = PurchaseState.Purchased }).ToList());
        }

        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, string[] productIds) =>
            Task.FromResult(Enumerable.Empty<InAppBillingProduct>());
    }
}
