/// <summary>
/// Callback delegate that takes no arguments and returns no value.
/// </summary>
public delegate void SimpleCallback();
