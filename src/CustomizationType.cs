/// <summary>
/// The two customization categories, hats and dashes, matching the menu's two panels.
/// </summary>
public enum CustomizationType
{
	Hat,
	Dash
}
