/// <summary>
/// Holds the response type strings for binding and unbinding an alias.
/// </summary>
public struct BindAliasActionType
{
	public static string kGtResponseBindType = "bindAlias";
	public static string kGtResponseUnBindType = "unbindAlias";
}
