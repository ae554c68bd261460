/*
 * Quit-confirmation canvas that stores itself in a static field while open. Yes quits the
 * application at the end of the frame, No destroys the canvas, and both clear the field.
 */
using UnityEngine;
using System.Collections;

public class CanvasExitGame : CanvasGame {

	public static CanvasExitGame shareInstance = null;

	public override void Start () {
		shareInstance = this;
	}

	// Update is called once per frame
	void Update () {
		
	}
	
	public void ButtonYes() {
		StartCoroutine (Quit ());
		shareInstance = null;
	}
	
	public void ButtonNo() {
		Destroy (this.gameObject);
		shareInstance = null;
	}

	public static IEnumerator Quit() {
		yield return new WaitForEndOfFrame();
		Application.Quit();
	}
}
