/// <summary>
/// Parameterless void delegate that the listener interfaces use as their event type, so handlers
/// receive no arguments.
/// </summary>
public delegate void Event();
