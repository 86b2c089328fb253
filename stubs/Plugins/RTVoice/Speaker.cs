// Stand-in for Crosstales RTVoice's Speaker: records what is to be said and reports it done on simulated time, without speaking.
using System.Collections.Generic;
using Crosstales.RTVoice.Model;
using UnityEngine;

namespace Crosstales.RTVoice
{
    public delegate void SpeakStart(Wrapper wrapper);
    public delegate void SpeakComplete(Wrapper wrapper);

    public partial class Speaker : MonoBehaviour
    {
        /// <summary>Seconds of simulated time a character takes to "say".</summary>
        const float kSecondsPerChar = 0.15f;

        public static event SpeakStart OnSpeakStart;
        public static event SpeakComplete OnSpeakComplete;

        /// <summary>Everything asked to be said, in order.</summary>
        public static readonly List<Wrapper> Spoken = new List<Wrapper>();

        static readonly List<Wrapper> queue = new List<Wrapper>();
        static Speaker driver;
        static float endTime;

        public static bool isSpeaking { get { return queue.Count > 0; } }

        /// <summary>Queues the text with the default voice; returns its uid.</summary>
        public static string Speak(string text)
        {
            var w = new Wrapper { Text = text };
            Spoken.Add(w);
            queue.Add(w);
            if (driver == null)
            {
                GameObject go = new GameObject("RTVoice");
                DontDestroyOnLoad(go);
                driver = go.AddComponent<Speaker>();
            }
            if (queue.Count == 1) Begin(w);
            return w.Uid;
        }

        static void Begin(Wrapper w)
        {
            endTime = Time.unscaledTime + (w.Text ?? "").Length * kSecondsPerChar;
            if (OnSpeakStart != null) OnSpeakStart(w);
        }

        /// <summary>Stops speaking and drops the queue; the one being said reports complete.</summary>
        public static void Silence()
        {
            if (queue.Count == 0) return;
            Wrapper current = queue[0];
            queue.Clear();
            if (OnSpeakComplete != null) OnSpeakComplete(current);
        }

        void Update()
        {
            if (queue.Count == 0 || Time.unscaledTime < endTime) return;
            Wrapper w = queue[0];
            queue.RemoveAt(0);
            if (OnSpeakComplete != null) OnSpeakComplete(w);
            if (queue.Count > 0) Begin(queue[0]);
        }
    }
}

namespace Crosstales.RTVoice.Model
{
    public partial class Wrapper
    {
        public string Uid = System.Guid.NewGuid().ToString();
        public string Text;
    }
}
