using UnityEngine;

/// <summary>
/// Plays the menu or the level music, never both, and neither while music is off in the settings.
/// </summary>
public class SoundManager : MonoBehaviour {

	public AudioSource menuMusic;
	public AudioSource levelMusic;

	private static SoundManager instance;

	public static SoundManager Instance{
		get{
			return instance;
		}
	}

	void Awake(){
		instance = this;
	}

	public void PlayMenu(){
		Play (menuMusic, levelMusic);
	}

	public void PlayLevel(){
		Play (levelMusic, menuMusic);
	}

	// Called every frame: a track that already plays goes on.
	private void Play(AudioSource track, AudioSource other){
		other.Stop ();
		if (!Preferences.Instance.musicEnabled) {
			track.Stop ();
		} else if (!track.isPlaying) {
			track.Play ();
		}
	}
}
