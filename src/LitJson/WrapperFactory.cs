/*
 * Parameterless delegate type returning an IJsonWrapper; each caller decides how it is built.
 */
namespace LitJson
{
    public delegate IJsonWrapper WrapperFactory ();
}
