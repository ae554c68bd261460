using UnityEngine;
using Soomla.Store;

// Hands the store's answer on: bought hats go to the game in play, bought ad removal turns ads off.
public class StoreEventHandler : MonoBehaviour {

	void Awake () {
		StoreEvents.OnItemPurchased += onItemPurchased;
	}

	void OnDestroy () {
		StoreEvents.OnItemPurchased -= onItemPurchased;
	}

	public void onItemPurchased (string itemId) {
		if (itemId == InAppAssets.THREE_MAGIC_HATS) {
			GameObject.Find ("GameController").SendMessage ("BuyMagicHat");
		} else if (itemId == InAppAssets.REMOVE_ADS_PRODUCT_ID) {
			GameData.getSharedGamedata ().isAdmobEnable = false;
		}
		SaveLoad.SaveGame ();
	}
}
