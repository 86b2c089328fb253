using System;

namespace LitJson
{
    // Shorthand for this ugly mess
    internal delegate Object ImporterFunc (Object input);
    /// <summary>
    /// Typed form that turns a TJson input into a TValue.
    /// </summary>
    public delegate TValue   ImporterFunc<TJson, TValue> (TJson input);
}
