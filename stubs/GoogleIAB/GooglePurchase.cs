// Stands in for the Google Play billing binding's purchase record.
public class GooglePurchase
{
	public string productId { get; set; }
}
