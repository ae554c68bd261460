/*
 * Base class for modal canvases. Start slides panelMain in from just above the top edge of the
 * screen to the centre. HidePanelMain slides it back up while fading panelBgr, then destroys the
 * whole canvas. Subclasses override the Did* hooks, which iTween calls by name when a tween
 * completes. Example: a screen height of 1000 and a panel height of 400 give an offset of 500 +
 * 200 = 700, so the panel starts at y 1200 with its bottom edge on the top of the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasGame : MonoBehaviour {

	public GameObject panelBgr;
	public GameObject panelMain;

	// Use this for initialization
	public virtual void Start () {
		ShowPanelMain();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public virtual void ShowPanelMain() {
		Vector3 posCenter = new Vector3 (Screen.width * 0.5f, Screen.height * 0.5f);
		Vector3 posPanelMainShow = posCenter;

		float heightOffScreen = Screen.height / 2f + panelMain.GetComponent<RectTransform> ().rect.height / 2;

		posCenter += new Vector3 (0, heightOffScreen, 0);
		panelMain.transform.position = posCenter;
		iTween.MoveTo (panelMain, iTween.Hash ("position", posPanelMainShow, "time", 0.5f, "onComplete", "DidShowPanelMain", "onCompleteTarget", gameObject));
	}

	public virtual void DidShowPanelMain() {

	}

	public virtual void HidePanelMain() {
		Vector3 posCenter = new Vector3 (Screen.width * 0.5f, Screen.height * 0.5f);
		float heightOffScreen = Screen.height / 2f + panelMain.GetComponent<RectTransform> ().rect.height / 2;
		posCenter += new Vector3 (0, heightOffScreen, 0);
		iTween.MoveTo (panelMain, iTween.Hash ("position", posCenter, "time", 0.5f));
		// Destruction is tied to the 0.2 s fade, so it fires before the 0.5 s slide has finished.
		iTween.FadeTo (panelBgr, iTween.Hash ("alpha", 0, "time", 0.2f, "onComplete", "DidHidePanelMain", "onCompleteTarget", gameObject));
	}

	public virtual void DidHidePanelMain() {
		Destroy (this.gameObject);
	}
}
