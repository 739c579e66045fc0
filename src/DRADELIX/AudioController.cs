/*
 * Keeps on/off flags for music and sound effects, saves them in PlayerPrefs and mirrors each onto
 * an exposed AudioMixer volume in dB (-80 mutes). Start loads the saved flags and pushes them to
 * the mixer; a missing key counts as on. Each setter updates the flag, the mixer and the saved key
 * together. PlaySoundByNewObj plays a clip only while sound is on.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace DRADELIX
{
    public class AudioController : SingletonMonoBehaviour<AudioController>
    {
        public AudioMixer audioMixer;

        private bool _musicState;
        private bool _soundState;

        public string BGName = "BG";
        public string FXName = "FX";

        void Start()
        {
            // Only a stored 1 reads as on. The setters save -1 for off, so any value other than 1
            // reads as off.
            _musicState = PlayerPrefs.GetInt("AUDIO_MUSIC_STATE", 1) == 1 ? true : false;
            if(_musicState) 
                audioMixer.SetFloat(BGName,1);
            else
                audioMixer.SetFloat(BGName, -80);

            _soundState = PlayerPrefs.GetInt("AUDIO_SOUND_STATE", 1) == 1 ? true : false;
            if (_soundState) 
                audioMixer.SetFloat(FXName, 1);
            else
                audioMixer.SetFloat(FXName, -80);
        }

        public bool IsMusicPlay()
        {
            return _musicState;
        }

        public bool IsSoundPlay()
        {
            return _soundState;
        }

        public void SetAudioState(bool state)
        {
            SetMusicState(state);
            SetSoundState(state);
        }

        public void SetMusicState(bool state)
        {
            _musicState = state;
            // Writes 1 or -80 dB to the parameter named by BGName. The parameter must be exposed on
            // audioMixer under that name, or SetFloat returns false and nothing changes.
            audioMixer.SetFloat(BGName, state ? 1 : -80);

            PlayerPrefs.SetInt("AUDIO_MUSIC_STATE", state ? 1: -1);
        }

        public void SetSoundState(bool state)
        {
            _soundState = state;
            audioMixer.SetFloat(FXName, state ? 1 : -80);

            PlayerPrefs.SetInt("AUDIO_SOUND_STATE", state ? 1 : -1);
        }

        /// <summary>
        /// 生成物体播放音效
        /// </summary>
        public void PlaySoundByNewObj(AudioClip clip, float destroyTime)
        {
            if (clip != null && IsSoundPlay())
            {
                // Each call spawns a throwaway object with its own AudioSource, so overlapping
                // clips don't cut each other off. destroyTime must cover the clip's length, or
                // playback ends early.
                GameObject go = new GameObject();
                AudioSource source = go.AddComponent<AudioSource>();
                source.PlayOneShot(clip);
                Destroy(go, destroyTime);
            }
        }
    }
}
