/// <summary>
/// Ids of the store's items.
/// </summary>
public class InAppAssets {
	public const string THREE_MAGIC_HATS = "three_magic_hats";
	public const string REMOVE_ADS_PRODUCT_ID = "remove_ads";
}
