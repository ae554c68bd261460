/*
 * Plays the game's sound clips through a single AudioSource held by the most recent AudioManager
 * to wake, so any code can call the static PlaySound. A sound is skipped when the shared game data
 * has sound turned off.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	public AudioClip newBlocks;
	public AudioClip fingerMove;
	public AudioClip drop;
	public AudioClip returned;
	public AudioClip newMagicHat;
	public AudioClip bombExploded;
	public AudioClip bombOpen;

	public AudioClip[] collapseLevel1_1;
	public AudioClip[] collapseLevel1_2;
	public AudioClip[] collapseLevel2_1;
	public AudioClip[] collapseLevel2_2;
	public AudioClip[] collapseLevel3_1;
	public AudioClip[] collapseLevel3_2;

	private static AudioManager instance;
	private AudioSource audioSource;

	void Awake () {
		instance = this;
		audioSource = GetComponent<AudioSource> ();
		// An AudioSource is added when the object lacks one, so PlaySound has a source once Awake
		// has run.
		if (audioSource == null) {
			audioSource = gameObject.AddComponent<AudioSource> ();
		}
	}

	public static AudioManager Instance () {
		return instance;
	}

	public static void PlaySound (AudioClip clip) {
		if (GameData.getSharedGamedata ().isSoundOff) {
			return;
		}
		instance.audioSource.PlayOneShot (clip);
	}
}
