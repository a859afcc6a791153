// Stands in for the Amazon in-app purchase binding's purchase receipt.
public class AmazonReceipt
{
	public string sku { get; set; }
	public string type { get; set; }

	public override string ToString()
	{
		return string.Format("<AmazonReceipt> sku: {0}, type: {1}", sku, type);
	}
}
