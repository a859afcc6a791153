// Stands in for the Google Play billing binding's product description.
public class GoogleSkuInfo
{
	public string productId { get; set; }
	// Currency symbol first, e.g. "$0.99".
	public string price { get; set; }
}
