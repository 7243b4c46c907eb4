/*
 * Holds obstacle prefabs and a shared static index starting at zero.
 */
using UnityEngine;

using Random = UnityEngine.Random;

public class ObstaclePrefabGenerator : MonoBehaviour
{
	public static int ObstacleIndex = 0;

	public Transform[] obstaclePrefabArray;
}
