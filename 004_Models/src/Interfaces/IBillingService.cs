/*
 * Declares async purchase operations: buy or check the pro product or any ProductId, and fetch a
 * product's details; the checks return a nullable bool, so they have a third outcome besides true
 * and false.
 */
using Models.Models;

namespace Models.Interfaces;
public interface IBillingService
{
    Task<bool> PurchaseProAsync();
    Task<bool?> CheckProPurchaseAsync();
    Task<bool?> CheckProductPurchaseAsync(ProductId productId);
    Task<bool> PurchaseProductAsync(ProductId productId);
    Task<MyInAppBillingProduct> GetMyInAppBillingProduct(ProductId productId);    
}
