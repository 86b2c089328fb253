namespace Crosstales.RTVoice.Model
{
    /// <summary>Lists the different TTS speak modes.</summary>
    public enum SpeakMode
    {
        /// <summary>
        /// Speak is zero and therefore the default mode.
        /// </summary>
        Speak,
        SpeakNative
    }
}
