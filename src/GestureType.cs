/// <summary>
/// The two kinds of input gesture: a tap and a line.
/// </summary>
public enum GestureType
{
	Tap,
	Line
}
