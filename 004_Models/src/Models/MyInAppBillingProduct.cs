/*
 * Holds product details and prices; PriceAndCurrency joins the localized price and currency code
 * with a space, so "9,99" and "EUR" give "9,99 EUR".
 */
namespace Models.Models;

public class MyInAppBillingProduct
{
    public string? Name { get; set; }
    public string? Description { get; set; }
    public string? ProductId { get; set; }
    public string? LocalizedPrice { get; set; }
    public string? CurrencyCode { get; set; }
    public long MicrosPrice { get; set; }

    public string PriceAndCurrency => $"{LocalizedPrice} {CurrencyCode}";
}
