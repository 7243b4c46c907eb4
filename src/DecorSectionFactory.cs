/*
 * Abstract component supplying successive decor sections, with a reset hook.
 */
using UnityEngine;

public abstract class DecorSectionFactory : MonoBehaviour
{
	public abstract DecorSection getNextSection();
	public abstract void reset();
}
