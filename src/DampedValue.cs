using UnityEngine;

/// <summary>
/// A value that follows its target like a critically damped spring: it reaches the target in about
/// smoothTime seconds without overshooting. Each getValue call advances it by one frame.
/// </summary>
public class DampedValue
{
	private readonly float smoothTime;
	private float value;
	private float target;
	private float velocity;

	public DampedValue(float smoothTime, float initial)
	{
		this.smoothTime = Mathf.Max(0.0001f, smoothTime);
		value = target = initial;
	}

	public void setTarget(float target)
	{
		this.target = target;
	}

	public float getValue()
	{
		float omega = 2f / smoothTime;
		float x = omega * Time.deltaTime;
		float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
		float change = value - target;
		float temp = (velocity + omega * change) * Time.deltaTime;
		velocity = (velocity - omega * temp) * decay;
		value = target + (change + temp) * decay;
		return value;
	}

	/// <summary>
	/// Jumps to the target and stops.
	/// </summary>
	public void reset()
	{
		value = target;
		velocity = 0f;
	}
}
