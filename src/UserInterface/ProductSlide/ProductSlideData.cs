using Purchasing;
using UserInterface.Store;

/// <summary>
/// One product as a store slide shows it: the product, the currency it is sold in and the store.
/// </summary>
public class ProductSlideData
{
	public Product product;
	public Currency currency;
	public StoreType type;
}
