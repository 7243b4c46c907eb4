/*
 * Gives a pooled object its pool key: the set type, or the object's name if none is set.
 */
using UnityEngine;

public class PoolObjectScript : MonoBehaviour 
{
	[SerializeField]
	private string			m_poolType;

	public string PoolType
	{
		get
		{
			if(string.IsNullOrEmpty(m_poolType))
			{
				m_poolType = this.gameObject.name;
				return m_poolType;
			}
			else
			{
				return m_poolType;
			}
		}
	}
}
