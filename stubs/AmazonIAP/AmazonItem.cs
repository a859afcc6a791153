// Stands in for the Amazon in-app purchase binding's product description.
public class AmazonItem
{
	public string sku { get; set; }
	// Currency symbol first, e.g. "$0.99".
	public string price { get; set; }
	// "CONSUMABLE", "ENTITLED" or "SUBSCRIPTION".
	public string type { get; set; } = "CONSUMABLE";
}
