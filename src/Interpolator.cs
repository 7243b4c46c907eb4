/// <summary>
/// The value a fraction t of the way from one value to another, along the interpolator's curve.
/// </summary>
public delegate float Interpolator(float from, float to, float t);
