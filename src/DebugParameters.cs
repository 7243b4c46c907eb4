/*
 * Singleton component that exposes one GameDebugParameters asset through its Instance.
 */
using UnityEngine;
using brasatia;

public class DebugParameters : SingletonMonoBehaviour<DebugParameters>
{
	public GameDebugParameters gameDebugParameters;
}
