/*
 * Applies and toggles the saved sound and music settings and handles the language buttons. Start
 * reads the AudioOn and MusicOn PlayerPrefs keys, where 1 means on. AudioOnOff and MusicOnOff flip
 * those keys and mirror them on the global AudioListener volume, on the mute flags of both music
 * sources and on the on/off tint of the settings, tutorial and pause icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsTranslator : MonoBehaviour {


	public static SettingsTranslator instance;


	public Image settingsAudioSymbol;
	public Image settingsMusicSymbol;
	public Image tutorialAudioSymbol;
	public Image tutorialMusicSymbol;
	public Image pauseMusicSymbol;
	public Color offColor;

	public Animator welcomeEnglishBallAnimator;
	public Animator welcomeFinnishBallAnimator;


	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start () {

		if (PlayerPrefs.HasKey ("AudioOn")) {
			if (PlayerPrefs.GetInt ("AudioOn") == 1) {
				AudioListener.volume = 1;
				settingsAudioSymbol.color = Color.white;
				tutorialAudioSymbol.color = Color.white;
			} else {
				AudioListener.volume = 0;
				settingsAudioSymbol.color = offColor;
				tutorialAudioSymbol.color = offColor;
			}
		} else {
			// A missing key is only written as 1; on that launch, volume and icon colours stay as
			// the scene set them.
			PlayerPrefs.SetInt ("AudioOn", 1);
		}

		if (PlayerPrefs.HasKey ("MusicOn")) {
			if (PlayerPrefs.GetInt ("MusicOn") == 1) {
				AudioManager.instance.normalMusicSource.mute = false;
				AudioManager.instance.actionMusicSource.mute = false;
				settingsMusicSymbol.color = Color.white;
				tutorialMusicSymbol.color = Color.white;
				pauseMusicSymbol.color = Color.white;
			} else {
				AudioManager.instance.normalMusicSource.mute = true;
				AudioManager.instance.actionMusicSource.mute = true;
				settingsMusicSymbol.color = offColor;
				tutorialMusicSymbol.color = offColor;
				pauseMusicSymbol.color = offColor;
			}
		} else {
			PlayerPrefs.SetInt ("MusicOn", 1);
		}


	}

	public void AudioOnOff() {
		Debug.Log(PlayerPrefs.GetInt("AudioOn"));
		// GetInt returns 0 for a missing key, so a toggle made before the key exists turns audio
		// on.
		if (PlayerPrefs.GetInt ("AudioOn") == 1) {
			PlayerPrefs.SetInt ("AudioOn", 0);
			AudioListener.volume = 0;
			settingsAudioSymbol.color = offColor;
			tutorialAudioSymbol.color = offColor;
		} else {
			PlayerPrefs.SetInt ("AudioOn", 1);
			AudioListener.volume = 1;
			settingsAudioSymbol.color = Color.white;
			tutorialAudioSymbol.color = Color.white;
		}
	}

	public void MusicOnOff() {
		Debug.Log(PlayerPrefs.GetInt("MusicOn"));
		if (PlayerPrefs.GetInt ("MusicOn") == 1) {
			PlayerPrefs.SetInt ("MusicOn", 0);
			// Muting leaves both sources playing silently, so they resume in place when unmuted.
			AudioManager.instance.normalMusicSource.mute = true;
			AudioManager.instance.actionMusicSource.mute = true;
			settingsMusicSymbol.color = offColor;
			tutorialMusicSymbol.color = offColor;
			pauseMusicSymbol.color = offColor;
		} else {
			PlayerPrefs.SetInt ("MusicOn", 1);
			AudioManager.instance.normalMusicSource.mute = false;
			AudioManager.instance.actionMusicSource.mute = false;
			settingsMusicSymbol.color = Color.white;
			tutorialMusicSymbol.color = Color.white;
			pauseMusicSymbol.color = Color.white;
		}
	}

	/// <summary>
	/// Only tells TutorialManager that a language was picked; on the welcome screen it also
	/// highlights the English ball and plays the selection sound.
	/// </summary>
	public void SetEnglish(bool welcomeScreen) {
		TutorialManager.instance.SelectedLanguage ();
		if (welcomeScreen) {
			welcomeEnglishBallAnimator.SetInteger ("State", 1);
			welcomeFinnishBallAnimator.SetInteger ("State", 0);
			AudioManager.instance.SelectLanguageWelcomeScreenSound ();
		}
	}

	/// <summary>
	/// Same as SetEnglish, with the Finnish ball highlighted.
	/// </summary>
	public void SetFinnish(bool welcomeScreen) {
		TutorialManager.instance.SelectedLanguage ();
		if (welcomeScreen) {
			welcomeEnglishBallAnimator.SetInteger ("State", 0);
			welcomeFinnishBallAnimator.SetInteger ("State", 1);
			AudioManager.instance.SelectLanguageWelcomeScreenSound ();
		}
	}
}
