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

        /// <summary>The installed voices: none on this device, so the default voice (null) is used.</summary>
        public static List<Voice> Voices { get { return new List<Voice>(); } }
        public static List<Voice> VoicesForCulture(string culture) { return new List<Voice>(); }
        public static Voice VoiceForCulture(string culture, int index = 0) { return null; }
        public static Voice VoiceForName(string name) { return null; }

        public static bool isSpeaking { get { return queue.Count > 0; } }

        public static string Speak(string text, AudioSource source = null, Voice voice = null, bool speakImmediately = true, float rate = 1f, float pitch = 1f, float volume = 1f, string outputFile = "", bool forceSSML = true)
        {
            return Enqueue(new Wrapper(text, voice, rate, pitch, volume, source, speakImmediately, outputFile, forceSSML));
        }

        public static string SpeakNative(string text, Voice voice = null, float rate = 1f, float pitch = 1f, float volume = 1f, bool forceSSML = true)
        {
            return Enqueue(new Wrapper(text, voice, rate, pitch, volume, null, true, "", forceSSML));
        }

        static string Enqueue(Wrapper w)
        {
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
            endTime = Time.unscaledTime + (w.Text ?? "").Length * kSecondsPerChar / Mathf.Max(w.Rate, 0.01f);
            if (OnSpeakStart != null) OnSpeakStart(w);
        }

        public static void Silence()
        {
            var was = new List<Wrapper>(queue);
            queue.Clear();
            if (was.Count > 0 && OnSpeakComplete != null) OnSpeakComplete(was[0]);
        }

        public static void Silence(string uid)
        {
            int i = queue.FindIndex(w => w.Uid == uid);
            if (i < 0) return;
            Wrapper w = queue[i];
            queue.RemoveAt(i);
            if (i == 0)
            {
                if (OnSpeakComplete != null) OnSpeakComplete(w);
                if (queue.Count > 0) Begin(queue[0]);
            }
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
    public partial class Voice
    {
        public string Name;
        public string Description;
        public string Culture;
        public string Gender;
        public string Age;
        public string Identifier;

        public override string ToString() { return Name + " (" + Culture + ")"; }
    }

    public partial class Wrapper
    {
        public string Uid = System.Guid.NewGuid().ToString();
        public string Text;
        public Voice Voice;
        public float Rate = 1f;
        public float Pitch = 1f;
        public float Volume = 1f;
        public AudioSource Source;
        public bool SpeakImmediately = true;
        public string OutputFile = "";
        public bool ForceSSML = true;
        public SpeakMode Mode = SpeakMode.Speak;

        public Wrapper() { }

        public Wrapper(string text, Voice voice, float rate, float pitch, float volume, AudioSource source, bool speakImmediately, string outputFile, bool forceSSML)
        {
            Text = text; Voice = voice; Rate = rate; Pitch = pitch; Volume = volume;
            Source = source; SpeakImmediately = speakImmediately; OutputFile = outputFile; ForceSSML = forceSSML;
        }
    }
}
