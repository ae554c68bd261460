/*
 * Keeps a row of three blocks: RandomBlocks tops the list up with random or saved shapes, spawns
 * them off to the right and slides every block into equal slots across the camera width. In rotate
 * mode each slot's button is rebound to whichever block now sits there, and the remove, replace
 * and reset methods unbind it before destroying a block.
 */
using UnityEngine;
using System.Collections;

public class BlockListHex : MonoBehaviour {
	public ArrayList listBlocks;
	private int numRandomBlocks = 3;
	private float maxHeight;
	private float scale;
	public float blockListHeight;
	public GameObject blockPrefab;
	public GameObject tilePrefab;
	public UnityEngine.UI.Button[] buttonRotates;

    bool renderedButton = false;
	void Start ()
	{
		if (listBlocks == null) {
			listBlocks = new ArrayList ();
		}
	}

	void Update ()
	{
	
	}
	public void UpdateSkin() {
		foreach(GameObject block in listBlocks)
		{
			if(block)
			{
				block.GetComponent<BlockHex>().UpdateSkin();
			}
		}
	}
	public void RandomBlocks (BlockDataHex[] listBlockData)
	{
		// A full row is left alone; the random path creates only the missing count, yet all blocks
		// are laid out again.
		if (listBlocks.Count == numRandomBlocks)
						return;
		AudioManager.PlaySound (AudioManager.Instance ().newBlocks);
		// Five tile heights must fit the row: a row height of 2 and tile height of 1 give a scale
		// of 0.4.
		maxHeight = BoardHex.tileHeight * 5;
		scale = blockListHeight / maxHeight;
		Bounds orthographicBounds = Utilities.OrthographicBounds ();
		float orthographicWidth = orthographicBounds.size.x;
		
		float dx = orthographicWidth / numRandomBlocks;
		
		//Calc number N block list to render
		int curNumBlock = listBlocks.Count;
		int numBlock = numRandomBlocks - curNumBlock;

		// Saved shapes are rebuilt one per entry in a plain BlockInfo, so they get no random turn.
		if (listBlockData != null) {
			for (int i=0; i<listBlockData.Length; i++) {
				var posSpawn = new Vector3();
				// Spawns off-screen to the right so the tween slides it in.
				posSpawn.x = orthographicWidth * 1.5f;

				GameObject block = Instantiate (blockPrefab);
				BlockHex blockHex = block.GetComponent<BlockHex> ();
				var info = new BlockInfo();

				info.N = listBlockData[i].N;
        info.points = listBlockData[i].points;
				info.color = Color.white;
		    info.shapeIndex = listBlockData[i].shapeIndex;
        
				blockHex.RandomBlock(false, info);
				
				block.transform.parent = gameObject.transform;
				posSpawn.y = 0;
				block.transform.localPosition = posSpawn;
				listBlocks.Add (block);
			}
		} else {
			for (int i = 0; i < numBlock; i++) {
				var posSpawn = new Vector3 ();
				posSpawn.x = orthographicWidth * 1.5f;
				GameObject block = Instantiate (blockPrefab);
				BlockHex blockHex = block.GetComponent<BlockHex> ();
				blockHex.RandomBlock (false, null);
				block.transform.parent = gameObject.transform;
				posSpawn.y = 0;
				block.transform.localPosition = posSpawn;
				listBlocks.Add (block);
			}
		}
		//Set pos to transform
		int index = 0;
		foreach (GameObject block in listBlocks) {
			var blockHex = block.GetComponent<BlockHex>();
			var pos = new Vector3();
			// For width 9, dx is 3 and slots 0, 1, 2 land at -3, 0 and 3.
			pos.x = dx * (index+0.5f) - (orthographicWidth/2);
			pos.y = 0;
			
			//Display btn
			if (GameControllerHex.gameMode == GameController.GameMode.CanRotate) {
				var posScreen = pos;
				posScreen.y = -blockListHeight / 2;
				posScreen = Camera.main.WorldToScreenPoint (transform.TransformPoint (posScreen));
				var button = GameControllerHex.sharedGameController.buttonRotates [index];
				button.gameObject.SetActive (true);
				button.enabled = true;
				button.transform.position = posScreen;
				// Buttons belong to slots, so a block that changed slot drops its listener from
				// its old button before binding the new one.
				if (blockHex.rotateButtonAction != null) {
					blockHex.rotateButton.onClick.RemoveListener (blockHex.rotateButtonAction);
					blockHex.rotateButtonAction = null;
				}

				GameObject blockParam = block;
				UnityEngine.Events.UnityAction tempAction = () => {
					RotateBlock(blockParam);
				};
				button.onClick.AddListener (tempAction);
				blockHex.rotateButtonAction = tempAction;
				blockHex.rotateButton = button;
			}
			
			blockHex.posInBlockList = transform.TransformPoint(pos);
			block.transform.localScale = Vector3.one * scale;
			
			iTween.MoveTo (block, blockHex.posInBlockList, 0.5f);
			
			index++;
		}
		
		if (!renderedButton)
			renderedButton = true;
	}
	
	/// <summary>
	/// Hides the hint, updates the cells, then tweens z to the negative total angle over 0.25 s,
	/// naming RotateBlockReal on this object as the completion callback.
	/// </summary>
	private void RotateBlock (GameObject block)
	{
		GameControllerHex.sharedGameController.DisableBlockHint ();
		float rotationAngleOfObject = block.GetComponent<BlockHex> ().RotateBy90 ();
		
		iTween.RotateTo (block, iTween.Hash ("rotation", new Vector3 (0, 0, -rotationAngleOfObject),
												"time", 0.25f,
												"onComplete", "RotateBlockReal",
												"onCompleteParams", block,
												"onCompleteTarget", gameObject));
	}
	
	/// <summary>
	/// Remaining blocks keep their order, so removing the first moves the others to slots 0 and 1
	/// and the refill takes slot 2.
	/// </summary>
	public void RemoveBlock (GameObject block)
	{
		listBlocks.Remove (block);
		if (GameControllerHex.gameMode == GameController.GameMode.CanRotate) {
			var blockHex = block.GetComponent<BlockHex>();
			if(blockHex.rotateButton)
			{
				blockHex.rotateButton.enabled = false;
				blockHex.rotateButton.onClick.RemoveListener(blockHex.rotateButtonAction);
				blockHex.rotateButtonAction = null;
			}
		}
		Destroy (block);
		RandomBlocks (null);
	}
	/// <summary>
	/// Swaps in a small random block at the same list index, position and scale, then moves it to
	/// the old slot over one second.
	/// </summary>
	public void ReplaceBlockWithSmallBlock(GameObject block) {
		var posBlock = block.transform.position;
		var id = listBlocks.IndexOf (block);

		var blockNew = Instantiate (blockPrefab);
		var blockHexNew = blockNew.GetComponent<BlockHex> ();
		blockHexNew.RandomBlock(true, null);
		blockNew.transform.parent = gameObject.transform;
		blockNew.transform.position = posBlock;
		blockNew.transform.localScale = Vector3.one * scale;

		var blockHexOld = block.GetComponent<BlockHex> ();

		listBlocks [id] = blockNew;
		
		//Finally, destroy
		var pos = block.GetComponent<BlockHex>().posInBlockList;
		Destroy (block);
		blockHexNew.posInBlockList = pos;
		//Button
		if (blockHexOld.rotateButtonAction != null) {
			blockHexOld.rotateButton.onClick.RemoveListener(blockHexOld.rotateButtonAction);
			blockHexNew.rotateButton = blockHexOld.rotateButton;
			UnityEngine.Events.UnityAction tempAction = () => {
				RotateBlock(blockNew);
			};
			blockHexNew.rotateButtonAction = tempAction;
			blockHexNew.rotateButton.onClick.AddListener (tempAction);
			blockHexOld.rotateButtonAction = null;
		}

		iTween.MoveTo(blockNew, pos, 1f);
	}

	/// <summary>
	/// Unbinds and destroys every block, then RandomBlocks builds a fresh row of three.
	/// </summary>
	public void Reset() {
		for(int i=0; i < listBlocks.Count; i++) {
			GameObject go = (GameObject)listBlocks[i];
			var hex = go.GetComponent<BlockHex>();
			if(hex.rotateButton != null && hex.rotateButtonAction != null) {
				hex.rotateButton.onClick.RemoveListener(hex.rotateButtonAction);
			}
			Destroy(go);
		}
		listBlocks.Clear();
		RandomBlocks(null);
	}
}
