/*
 * Keeps one persistent music player across scene loads, cross-fading to menu music on level 0 and
 * to in-game music on the first later level. Awake keeps a single instance and starts the menu
 * track from silence. fadeInOut fades out, swaps clip and pitch, then fades back in through the
 * recursive fade coroutine.
 */
using UnityEngine;
using System.Collections;

public class audiomanager : MonoBehaviour {
	
	[SerializeField]
	public AudioClip mainMenuBgm;
	
	[SerializeField]
	public AudioClip ingameBgm;
	
	private AudioSource audioS;
	private bool ingame;
	
	private static audiomanager instance = null;
    public static audiomanager Instance {
      get { return instance; }
    }
	
	[SerializeField]
	public float fadeTimeStep = 0.02f;

    void OnLevelWasLoaded(int level) {
		audioS = GetComponent<AudioSource>();
		if (level == 0) {
			StartCoroutine(fadeInOut(mainMenuBgm, 1, 0.75f, -0.5f));
			ingame = false;
		} else if (!ingame) {
			StartCoroutine(fadeInOut(ingameBgm, 1, 1, 1));
			ingame = true;
        }
    }
	
	void Awake ()
    {
      if (instance != null && instance != this) {
        Destroy (gameObject);
        return;
      } else {
        instance = this;
      }
      DontDestroyOnLoad (gameObject);
      audioS = GetComponent<AudioSource>();
      audioS.volume = 0;
      OnLevelWasLoaded(0);
    }
	
	IEnumerator fade(float time, float volume) {
		if (time <= 0) {
			audioS.volume = volume;
			yield return false;
		} else {
			// Each step covers an equal share of the remaining gap, so the fade is linear. From
			// 0.75 to 0 over 0.5 s with 0.02 s steps, dif is -0.03 each time until time runs out
			// and the volume snaps to the target.
			float dif = (fadeTimeStep * (volume - audioS.volume)/time);
			audioS.volume += dif;
			yield return new WaitForSeconds(fadeTimeStep);
			StartCoroutine(fade(time - fadeTimeStep, volume));
		}
	}
	
	IEnumerator fadeInOut(AudioClip audio, float time, float volume, float pitch) {
		StartCoroutine(fade(time/2, 0));
		// When called from Awake the volume is already 0, so the clip switches at once.
		while (audioS.volume > 0) {
			yield return new WaitForSeconds(fadeTimeStep);
		}
		audioS.Stop();
		audioS.clip = audio;
		audioS.pitch = pitch;
		StartCoroutine(fade(time/2, volume));
		audioS.Play();
	}
	
	// Use this for initialization
	void Start () {
		audioS.loop = true;
		audioS.Play();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
