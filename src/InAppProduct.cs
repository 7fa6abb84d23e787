/// <summary>
/// One gem pack of the purchase list; a class, so DlgShop can fill in the texts on the list entry.
/// </summary>
public class InAppProduct
{
	public string id;
	public string price;
	public string title;
	public string description;
	public string currencyCode;
}
