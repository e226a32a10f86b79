/*
 * Purchasable items; the values are None 0, pro 1, prosub 3, keys20 4.
 */
namespace Models.Models;
public enum ProductId
{
    None,
    pro,    
    prosub = 3,
    keys20
}
