using System;
using Crosstales.RTVoice;
using Crosstales.RTVoice.Model;

namespace com.sytelor
{
    /// <summary>
    /// 场景描述的语音朗读
    /// </summary>
    public static class TTSManager
    {
        public static Action<bool> play;                                    /// 朗读状态回调：开始朗读为false，朗读结束为true
        private static string _uid;                                         /// 正在朗读的语句
        private static bool _isRegistered;

        public static bool IsPlaying
        {
            get { return !String.IsNullOrEmpty(_uid); }
        }

        /// <summary>
        /// 朗读文本，先停止正在朗读的内容
        /// </summary>
        public static void Speak(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return;
            }
            if (!_isRegistered)
            {
                _isRegistered = true;
                Speaker.OnSpeakComplete += _OnSpeakComplete;
            }
            Silence();
            _uid = Speaker.Speak(text);
            if (play != null)
            {
                play(false);
            }
        }

        /// <summary>
        /// 停止朗读
        /// </summary>
        public static void Silence()
        {
            if (IsPlaying)
            {
                Speaker.Silence(_uid);
            }
        }

        private static void _OnSpeakComplete(Wrapper wrapper)
        {
            if (wrapper.Uid != _uid)
            {
                return;
            }
            _uid = null;
            if (play != null)
            {
                play(true);
            }
        }
    }
}
