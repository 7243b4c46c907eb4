using UnityEngine;

/// <summary>
/// The runner's shadow: a child of the runner that stays on the floor (the height it had at the last
/// resetFloorY) while the runner jumps or flies.
/// </summary>
public class CharacterShadow : MonoBehaviour
{
	private float m_floorY;

	void Awake()
	{
		resetFloorY();
	}

	public void resetFloorY()
	{
		m_floorY = transform.position.y;
	}

	void LateUpdate()
	{
		Vector3 position = transform.position;
		position.y = m_floorY;
		transform.position = position;
	}
}
