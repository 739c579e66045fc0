/*
 * Pauses the game while the settings panel is open, mirrors the music and sound on/off state in
 * two toggles, and passes toggle changes and save requests on to their controllers.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class UI_SettingPanel : MonoBehaviour
{
    public Toggle musicToggle;
    public Toggle soundToggle;

    private float lastTimeScale;

    public void OnOpenSettingPanel()
    {
        gameObject.SetActive(true);

        musicToggle.isOn = AudioController.Instance.IsMusicPlay();
        soundToggle.isOn = AudioController.Instance.IsSoundPlay();

        // The previous scale is saved so that closing restores it instead of forcing 1. Opening
        // twice without closing would save 0 and leave the game paused.
        lastTimeScale = Time.timeScale;
        Time.timeScale = 0f;
    }

    public void OnCloseSettingPanel()
    {
        Time.timeScale = lastTimeScale;
        gameObject.SetActive(false);
    }

    public void OnChangeMusic()
    {
        AudioController.Instance.SetMusicState(musicToggle.isOn);
    }

    public void OnChangeSound()
    {
        AudioController.Instance.SetSoundState(soundToggle.isOn);
    }

    public void OnSaveData()
    {
        Debug.Log("Save Data Click");
        DataManager.Instance.SaveGameData();
    }
}
