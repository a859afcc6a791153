/// <summary>
/// Holds one purchasable product's identifier, its price and the currency code of that price.
/// </summary>
public class BillingItem
{
	public string productIdentifier;
	public float price;
	public string currencyCode;

	public BillingItem(string productIdentifier, float price, string currencyCode)
	{
		this.productIdentifier = productIdentifier;
		this.price = price;
		this.currencyCode = currencyCode;
	}
}
