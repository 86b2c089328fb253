using System;
using Crosstales.RTVoice;
using Crosstales.RTVoice.Model;

namespace com.sytelor
{
    /// <summary>
    /// 场景介绍的语音朗读
    /// </summary>
    public static class TTSManager
    {
        /// <summary>
        /// 朗读状态变化的回调：开始朗读时为 false，朗读结束或被停止时为 true
        /// </summary>
        public static Action<bool> play;

        static TTSManager()
        {
            Speaker.OnSpeakStart += _OnSpeakStart;
            Speaker.OnSpeakComplete += _OnSpeakComplete;
        }

        public static bool IsPlaying
        {
            get { return Speaker.isSpeaking; }
        }

        /// <summary>
        /// 朗读文本，正在朗读的内容先停止
        /// </summary>
        public static void Speak(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            Silence();
            Speaker.Speak(text);
        }

        public static void Silence()
        {
            if (Speaker.isSpeaking)
            {
                Speaker.Silence();
            }
        }

        private static void _OnSpeakStart(Wrapper wrapper)
        {
            if (play != null)
            {
                play(false);
            }
        }

        private static void _OnSpeakComplete(Wrapper wrapper)
        {
            if (play != null)
            {
                play(true);
            }
        }
    }
}
