/*
 * Binds the music and sound buttons and sliders to the shared AudioManager and keeps the display
 * in step with its on/off state. Awake adds the listeners and then reads the current state, so
 * AudioManager.Instance must exist by then. Each toggle passes the new state returned by the
 * manager into a refresh method that shows the off marker, locks the slider and loads the matching
 * volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioUIController : MonoBehaviour
{
	public Button toggleMusicButton;
	public Slider musicSlider;
	public GameObject musicOffGO;
	public Button toggleSoundButton;
	public Slider soundSlider;
	public GameObject soundOffGO;
	private AudioManager audioManager;

	private void Awake()
	{
		toggleMusicButton.onClick.AddListener(ToggleMusic);
		musicSlider.onValueChanged.AddListener(MusicVolumeChange);
		toggleSoundButton.onClick.AddListener(ToggleSound);
		soundSlider.onValueChanged.AddListener(SoundVolumeChange);

		audioManager = AudioManager.Instance;
		RefreshMusicUI(audioManager.IsMusicOn());
		RefreshSoundUI(audioManager.IsSoundOn());
	}

	private void ToggleMusic()
	{
		RefreshMusicUI(audioManager.ToggleMusic());
	}

	private void RefreshMusicUI(bool active)
	{
		musicOffGO.SetActive(!active);
		musicSlider.interactable = active;
		if (active)
		{
			musicSlider.value = audioManager.GetMusicVolume();
		}
		else
		{
			// While off, the slider shows the stored previous volume. Setting value raises
			// onValueChanged, but MusicVolumeChange ignores it because music is off.
			musicSlider.value = audioManager.GetPreviousMusicVolume();
		}
	}

	private void ToggleSound()
	{
		RefreshSoundUI(audioManager.ToggleSound());
	}

	private void RefreshSoundUI(bool active)
	{
		soundOffGO.SetActive(!active);
		soundSlider.interactable = active;
		if (active)
		{
			soundSlider.value = audioManager.GetSoundVolume();
		}
		else
		{
			soundSlider.value = audioManager.GetPreviousSoundVolume();
		}
	}

	private void MusicVolumeChange(float value)
	{
		// Slider moves change the volume only while the channel is on.
		if (audioManager.IsMusicOn())
		{
			audioManager.SetMusicVolume(value, false);
		}
	}

	private void SoundVolumeChange(float value)
	{
		if (audioManager.IsSoundOn())
		{
			audioManager.SetSoundVolume(value, false);
		}
	}
}
