/*
 * Plays a promotional video from a URL into a RawImage with its sound routed through an
 * AudioSource. LoadCrossVideo sets up and prepares the VideoPlayer and reports through its
 * callback whether preparation finished within the timeout. ShowAdsVideo then plays picture and
 * sound while fading the image in. Reset stops coroutines and playback and makes the image
 * transparent, and it runs before every load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Evvezo.CrossPromotion
{
    public class VideoCrossPromotion : MonoBehaviour
    {
        public RawImage image;
        public Image panel;
        public VideoPlayer videoPlayer;
        public AudioSource audioSource;
        private string url = string.Empty;
        private const float PREPARE_TIME_OUT = 10f;

        /// <summary>
        /// Adds a new VideoPlayer and AudioSource here, replacing any references assigned in the
        /// inspector, so LoadCrossVideo needs Start to have run.
        /// </summary>
        void Start()
        {
            Application.runInBackground = true;
            videoPlayer = gameObject.AddComponent<VideoPlayer>();
            audioSource = gameObject.AddComponent<AudioSource>();
            videoPlayer.playOnAwake = false;
            audioSource.playOnAwake = false;
            audioSource.Pause();
            Reset();
        }

        public void LoadCrossVideo(string url, float defaultRatio, bool isLoop, System.Action<bool> callback)
        {
            this.url = url;
            // Stopping all coroutines cancels an earlier LoadCrossVideoRoutine, so that routine's
            // callback does not fire.
            Reset();

            if (string.IsNullOrEmpty(url))
            {
                // An empty URL reports false at once, without starting the routine.
                callback.Invoke(false);
                return;
            }

            StartCoroutine(LoadCrossVideoRoutine(isLoop, callback));
        }

        public void Reset()
        {
            StopAllCoroutines();

            if (videoPlayer != null)
            {
                videoPlayer.Stop();
            }

            if (audioSource != null)
            {
                audioSource.Stop();
            }

            image.color = new Color(1, 1, 1, 0);
        }

        IEnumerator LoadCrossVideoRoutine(bool isLoop, System.Action<bool> callback = null)
        {
            videoPlayer.source = VideoSource.Url;
            videoPlayer.url = url;
            videoPlayer.isLooping = isLoop;
            //Set Audio Output to AudioSource
            videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;

            //Assign the Audio from Video to AudioSource to be played
            videoPlayer.EnableAudioTrack(0, true);
            videoPlayer.SetTargetAudioSource(0, audioSource);


            yield return new WaitForSeconds(0.1f);
            //Set video To Play then prepare Audio to prevent Buffering
            videoPlayer.Prepare();

            // An address that cannot be reached or decoded never prepares: after PREPARE_TIME_OUT
            // seconds the callback receives false.
            float timeBegin = Time.realtimeSinceStartup;
            while (!videoPlayer.isPrepared && Time.realtimeSinceStartup - timeBegin < PREPARE_TIME_OUT)
            {
                yield return null;
            }

            if (callback != null)
            {
                // Receives false when PREPARE_TIME_OUT seconds pass without the video being
                // prepared.
                callback.Invoke(videoPlayer.isPrepared);
            }
        }


        public void ShowAdsVideo()
        {
            StartCoroutine(ShowAdsVideoRoutine());
        }

        IEnumerator ShowAdsVideoRoutine()
        {
            Debug.LogError("ShowAdsVideoRoutine");
            image.texture = videoPlayer.texture;
            StartCoroutine(RoutineEffectVideo());
            videoPlayer.Play();
            audioSource.Play();
            Debug.Log("Playing Video");
            while (videoPlayer.isPlaying)
            {
                yield return null;
            }

            Debug.Log("Done Playing Video");
        }

        IEnumerator RoutineEffectVideo()
        {
            // Twenty-one steps raise alpha from 0 to 1 in increments of 0.05, taking about 0.63
            // seconds at 0.03 seconds per step.
            for (int i = 0; i <= 20; i++)
            {
                image.color = new Color(1, 1, 1, i / 20f);
                yield return new WaitForSeconds(0.03f);
            }
        }

        void Update()
        {
        }
    }
}
