namespace LitJson
{
    // Shorthand for this ugly mess
    internal delegate void ExporterFunc (object obj, JsonWriter writer);
    /// <summary>
    /// Typed form for callers; it receives the value as T, not object.
    /// </summary>
    public delegate void ExporterFunc<T>         (T obj, JsonWriter writer);
}
