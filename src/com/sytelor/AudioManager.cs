/*
 * Plays one clip at a time through the object's AudioSource, with Enabled acting as a mute switch.
 * Play still starts a clip while disabled but pauses it at once, and Enable unpauses whatever is
 * loaded.
 */
using UnityEngine;

namespace com.sytelor
{
    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(AudioListener))]

    public class AudioManager : Singleton<AudioManager>
    {
        public bool Enabled { get; private set; }

        private AudioSource _audioSource;

        private void Awake()
        {
            _audioSource = GetComponent<AudioSource>();
            Enabled = true;
        }

        public void Play(AudioClip clip, bool loop = true)
        {
            _audioSource.clip = clip;
            _audioSource.loop = loop;
            _audioSource.Play();
            // Starting and then pausing keeps the clip loaded at its start, so a later Enable
            // resumes it from there.
            if (!Enabled)
            {
                Pause();
            }
        }

        public void Pause()
        {
            if (_audioSource.isPlaying)
            {
                _audioSource.Pause();
            }
        }

        public void Resume()
        {
            _audioSource.UnPause();
        }

        public void Stop()
        {
            _audioSource.Stop();
            _audioSource.clip = null;
            // Clearing the clip first lets UnloadUnusedAssets free it once nothing else references
            // it.
            Resources.UnloadUnusedAssets();
        }

        public void Disable()
        {
            Enabled = false;
            Pause();
        }

        public void Enable()
        {
            Enabled = true;
            Resume();
        }
    }
}
