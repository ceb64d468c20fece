/// <summary>
/// Whether a menu transition displays a menu or closes it.
/// </summary>
public enum TransitionType {
	Display,
	Close,
}
