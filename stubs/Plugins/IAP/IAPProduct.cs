// Stand-in for the store billing plug-in (IAPProduct): a store product's details.
public class IAPProduct {
	public string title;
	public string productId;
	public string price;
	public string description;
	public string currencyCode;
}
