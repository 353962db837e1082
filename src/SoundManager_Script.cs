using UnityEngine;

/// <summary>
/// Plays the gameplay music on one AudioSource and the level jingles and clicks on another. Sits on
/// the object that also holds the AudioListener.
/// </summary>
public class SoundManager_Script : MonoBehaviour {

    public static SoundManager_Script _instance;

    [Header("### Clips ###")]
    public AudioClip gpSound;
    public AudioClip levelFail;
    public AudioClip levelComplete;
    public AudioClip click;

    [Header("### Sources ###")]
    public AudioSource musicSource;
    public AudioSource effectsSource;

    private void Awake() {
        _instance = this;
    }

    public void playMusic_Sound(AudioClip clip, float volume) {
        musicSource.clip = clip;
        musicSource.volume = volume;
        musicSource.Play();
    }

    // Pauses the music, so gp_Sound_Resume goes on from where it stopped.
    public void gp_Sound_Stop() {
        musicSource.Pause();
    }

    public void gp_Sound_Resume() {
        musicSource.UnPause();
    }

    public void levelFail_Or_CompleteSound(AudioClip clip) {
        effectsSource.clip = clip;
        effectsSource.Play();
    }

    public void Stop_levelFail_Or_CompleteSound() {
        effectsSource.Stop();
    }

    public void buttonClickSound() {
        effectsSource.PlayOneShot(click);
    }
}
