/// <summary>
/// Dash styles. Default is the zero value, with Roll and Superman as the alternatives.
/// </summary>
public enum DashType
{
	Default,
	Roll,
	Superman
}
