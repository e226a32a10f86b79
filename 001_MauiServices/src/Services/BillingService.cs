/*
 * Wraps the cross-platform in-app billing plugin to buy, check and look up two store products: a
 * one-off purchase and a subscription. Each public method opens its own connection to the store,
 * does one request and disconnects in a finally block. No state is kept between calls. Every
 * plugin exception is caught, so callers get a plain result (true/false, a tri-state bool? or a
 * product or null) instead of an error.
 */
using Models.Interfaces;
using Models.Models;
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MauiServices.Services
{
    public class BillingService: IBillingService
    {

        /// <summary>
        /// Buys the subscription product.
        /// </summary>
        public async Task<bool> PurchaseProSubMonthAsync()
        {
            return await PurchaseProductAsync(ProductId.prosub);
        }

        /// <summary>
        /// Buys the one-off product.
        /// </summary>
        public async Task<bool> PurchaseProAsync()
        {
            return await PurchaseProductAsync(ProductId.pro);
        }


        /// <summary>
        /// Returns true when the store hands back a purchase object without throwing, and false
        /// when connecting fails, the id is unknown, no purchase comes back or any exception is
        /// raised.
        /// </summary>
        public async Task<bool> PurchaseProductAsync(ProductId productId)
        {
            var billing = CrossInAppBilling.Current;

            try
            {
                // The store must be connected before any purchase call. On failure the method
                // returns early, and the finally block still disconnects.
                var connected = await billing.ConnectAsync();
                if (!connected)
                {
                    // Not connected
                    return false;
                }

                InAppBillingPurchase purchase;
                // The enum member's name is used as the store product id, so ProductId.pro is sent
                // as "pro". Renaming a member changes the id sent to the store.
                switch (productId)
                {
                    case ProductId.None:
                        return false;
                    case ProductId.pro:
                        purchase = await billing.PurchaseAsync(productId.ToString(), ItemType.InAppPurchase);

                        break;
                    case ProductId.prosub:
                        purchase = await billing.PurchaseAsync(productId.ToString(), ItemType.Subscription);

                        break;
                    default:
                        return false;
                }

                // Null -> failed
                if (purchase == null)
                {
                    return false;
                }

                //Purchased, will need to acknowledge if new unconsumed purchase
                if (purchase.State == PurchaseState.Purchased)
                {
                    // Only purchases in the Purchased state are finalized by their transaction id.
                    // Other states skip this step but still reach the true result below.
                    await CrossInAppBilling.Current.FinalizePurchaseAsync(new[] { purchase.TransactionIdentifier });
                }
            }
            catch (InAppBillingPurchaseException e)
            {
                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                // Runs on every exit path, including the early returns and the caught exceptions,
                // so the connection opened above is always released.
                await billing.DisconnectAsync();
            }

            return true;
        }

        /// <summary>
        /// Uses three results: true when a purchase with this product's id is owned, false when
        /// none is found or the id is None or unknown, and null when billing is unsupported, the
        /// store cannot be connected or an exception occurs.
        /// </summary>
        public async Task<bool?> CheckProductPurchaseAsync(ProductId productId)
        {
            if (!CrossInAppBilling.IsSupported)
                return null;

            var billing = CrossInAppBilling.Current;
            IEnumerable<InAppBillingPurchase> purchases = null;

            try
            {
                var connected = await billing.ConnectAsync();
                if (!connected)
                {
                    // Not connected
                    return null;
                }

                switch (productId)
                {
                    case ProductId.None:
                        return false;

                    case ProductId.pro:
                        // Check for a purchase
                        purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);

                        break;
                    case ProductId.prosub:
                        // Check for subscriptions that may have been purchased
                        purchases = await billing.GetPurchasesAsync(ItemType.Subscription);

                        break;

                    default:
                        return false;
                }


                // Matches purchases by the enum name, for example "prosub" for subscriptions. An
                // empty or null purchase list gives false.
                if (purchases?.Any(p => p.ProductId == productId.ToString()) ?? false)
                    return true;

                return false;
            }
            catch (InAppBillingPurchaseException e)
            {
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        /// <summary>
        /// Checks only the one-off product, passing on the tri-state result.
        /// </summary>
        public async Task<bool?> CheckProPurchaseAsync()
        {
            return await CheckProductPurchaseAsync(ProductId.pro);
        }

        public async Task<MyInAppBillingProduct?> GetMyInAppBillingProduct(ProductId productId)
        {
            var billing = CrossInAppBilling.Current;
       
            try
            {
                var connected = await billing.ConnectAsync();
                if (!connected)
                {
                    // Not connected
                    return null;
                }

                ItemType itemType;
                // Any id other than the two known products, including None, is queried as a
                // one-off in-app purchase.
                switch (productId)
                {
                    case ProductId.pro:
                        itemType = ItemType.InAppPurchase;
                        break;
                    case ProductId.prosub:
                        itemType =  ItemType.Subscription;
                        break;

                    default:
                        itemType = ItemType.InAppPurchase;
                        break;
                }

        
                
                string[] productIds = new[] { productId.ToString() };

                var productInfoList = await billing.GetProductInfoAsync(itemType, productIds);

                // Copies the store's product fields into the app's own product model, field by
                // field.
                var items = productInfoList.Select(p => new MyInAppBillingProduct
                {
                    Name = p.Name,
                    Description = p.Description,
                    ProductId = p.ProductId,
                    LocalizedPrice = p.LocalizedPrice,
                    CurrencyCode = p.CurrencyCode,
                    MicrosPrice = p.MicrosPrice,
                });

                // Only one id was requested, so at most the first returned product is used. If the
                // store returns none, FirstOrDefault yields the default value.
                return items.FirstOrDefault();
            }
            catch (InAppBillingPurchaseException e)
            {
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }
    }
}
