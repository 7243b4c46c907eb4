using System;
using UnityEngine;

/// <summary>
/// One stretch of the level (intro, floor, transition, dungeon run). LevelManager prepares it after
/// its predecessor, adds the next section when it reports its end coming, and clears it once it has
/// left the screen.
/// </summary>
public abstract class DecorSection : MonoBehaviour
{
	public event Action<DecorSection> onEndComing;
	public event Action<DecorSection> onBecomeInvisible;

	/// <summary>
	/// Lays the section out after previousSection (null for the first one).
	/// </summary>
	public abstract void prepare(DecorSection previousSection);

	public abstract void clear();

	public abstract float getStartX();

	protected void dispatchEndComing()
	{
		if (onEndComing != null)
		{
			onEndComing(this);
		}
	}

	protected void dispatchOnBecomeInvisible()
	{
		if (onBecomeInvisible != null)
		{
			onBecomeInvisible(this);
		}
	}
}
