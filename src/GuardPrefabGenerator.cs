/*
 * Empty component with no fields or methods to run.
 */
using UnityEngine;


using Random = UnityEngine.Random;

public class GuardPrefabGenerator : MonoBehaviour
{

}
