/*
 * Handles the button clicks on the magic-hat purchase canvas. Each click logs an analytics event,
 * then starts a store purchase, hides the canvas or spawns another canvas prefab from Resources.
 * Sliding the panel in and out and destroying the canvas come from the CanvasGame base class.
 */
using UnityEngine;
using Soomla.Store;


public class CanvasBuyMagicHat : CanvasGame {

	public void ButtonBuyMagicHat() {
		GlobalServices.googleAnalytics.LogEvent ("Magic Hat Menu", "Click", "Buy", 0);
		StoreInventory.BuyItem (InAppAssets.THREE_MAGIC_HATS);
	}

	public void ButtonNoAds() {
		GameData gameData = GameData.getSharedGamedata ();
		// When ads are already off, no purchase is started and a notice canvas is shown instead.
		if (gameData.isAdmobEnable) {
			GlobalServices.googleAnalytics.LogEvent ("Home", "Click", "Remove Ads", 0);
			StoreInventory.BuyItem (InAppAssets.REMOVE_ADS_PRODUCT_ID);
		} else {
			GameObject canvasDidRemoveAds = Resources.Load ("Prefab/CanvasDidRemoveAds") as GameObject;
			GameObject.Instantiate (canvasDidRemoveAds);
		}
	}
	
	public void ButtonBack() {
		GlobalServices.googleAnalytics.LogEvent ("Magic Hat Menu", "Click", "Back", 0);
		HidePanelMain ();
	}
	
	public void ButtonQuestion() {
		GlobalServices.googleAnalytics.LogEvent ("Magic Hat Menu", "Click", "View Tutorial", 0);
		GameObject canvasMagicHatTutorial = Resources.Load("Prefab/CanvasMagicHatTutorial") as GameObject;
		GameObject.Instantiate(canvasMagicHatTutorial);
	}
}
