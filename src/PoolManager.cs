/*
 * Keeps a lookup of object pools by type key and hands out pooled or freshly instantiated objects.
 * Awake builds the lookup and initializes every pool, and Start waits one frame and then returns
 * all pooled objects. Each frame, objects far enough behind the runner are despawned. Lookups by
 * an unknown key throw: through KeyNotFoundException in the indexer-based methods, and through an
 * explicit exception in getOrCreateInstance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PoolManager : SingletonMonoBehaviour<PoolManager>
{
	/// <summary>
	/// The pools are set up in the inspector; each prefab must carry a component that gives a pool
	/// type, or it is left out of the lookup.
	/// </summary>
	public ObjectPool[] m_poolableArray;

	/// <summary>
	/// Maps each pool type key to its pool; it is filled only by initDictionary.
	/// </summary>
	private Dictionary<string, ObjectPool> m_dictionaryPools = new Dictionary<string, ObjectPool>();

	public override void Awake()
	{
		base.Awake();

		initDictionary();

		for(int i = 0 ; i < m_poolableArray.Length ; ++i)
		{
			m_poolableArray[i].Initialize();
		}
	}

	/// <summary>
	/// Waiting until the end of the first frame lets other Awake and Start code run before every
	/// pooled object is returned.
	/// </summary>
	private IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		desactivateEveryPoolObjects();
	}

	/// <summary>
	/// The key is read from PoolObjectScript, then CoinScript, then ObstacleScript, and the first
	/// one found wins. Dictionary.Add throws on a duplicate key, so two pools with the same type
	/// stop the build.
	/// </summary>
	public void initDictionary()
	{
		clearDictionary();
		for (int i = 0; i < m_poolableArray.Length; i++)
		{
			string poolTypeKey = null;
			if (m_poolableArray[i].Prefab.GetComponent<PoolObjectScript>())
			{
				poolTypeKey = m_poolableArray[i].Prefab.GetComponent<PoolObjectScript>().PoolType;
			}
			else if (m_poolableArray[i].Prefab.GetComponent<CoinScript>())
			{
				poolTypeKey = m_poolableArray[i].Prefab.GetComponent<CoinScript>().PoolType;
			}
			else if (m_poolableArray[i].Prefab.GetComponent<ObstacleScript>())
			{
				poolTypeKey = m_poolableArray[i].Prefab.GetComponent<ObstacleScript>().PoolType;
			}
			else
			{
				Debug.LogError("WE COULDN'T FIND THE POOL TYPE FOR : " + m_poolableArray[i].Prefab);
			}

			if (poolTypeKey != null)
			{
				m_dictionaryPools.Add(poolTypeKey, m_poolableArray[i]);
			}
			else
			{
				Debug.LogError("We retrieve a poolType null for : " + m_poolableArray[i].Prefab);
			}

		}	
	}

	public void clearDictionary()
	{
		m_dictionaryPools.Clear();
	}

	private Transform getPoolPrefab(string iPoolTypeName)
	{
		ObjectPool poolObject = m_dictionaryPools[iPoolTypeName];
		return poolObject.Prefab;
	}

	public Transform getInstance(string iPoolObjectName)
	{
		// Always uses the pool, never a fresh copy, and activates the object before returning it.
		Transform instance = getOrCreateInstance (iPoolObjectName, true);
		if (instance == null) 
		{
			return null;
		}
		ObjectHelper.SetActive(instance.gameObject, true);		
		return instance;
	}

	public Transform createInstance(string poolTypeName, bool iUsePool, Vector3 anchorPoint)
	{
		Transform instance = getOrCreateInstance(poolTypeName, iUsePool);
		// Translate moves the object relative to where it already is; a pooled object is first
		// reset to the prefab position, so anchorPoint acts as an offset from it.
		instance.Translate(anchorPoint);
		ObjectHelper.SetActive(instance.gameObject, true);
		return instance;
	}

	public Transform getOrCreateInstance(string poolTypeName, bool iUsePool)
	{
		ObjectPool poolObject;
		if (!m_dictionaryPools.TryGetValue(poolTypeName, out poolObject))
		{
			throw new Exception("No pool objet with name '" + poolTypeName + "' found"); 
		}

		PoolObjectScript returnValue = null;

		if (iUsePool)
		{
			returnValue = poolObject.Take();
			// A reused object is reset to the prefab's position so it does not stay where it was
			// last used.
			returnValue.transform.position = poolObject.Prefab.position;		
		}
		else
		{
			Transform prefab = getPoolPrefab(poolTypeName);
			returnValue = ((Transform)(Instantiate(prefab))).GetComponent<PoolObjectScript>();
			// Removes the "(Clone)" suffix Unity adds to instantiated objects, so the name matches
			// the prefab's.
			returnValue.name = returnValue.name.Replace("(Clone)", string.Empty);
		}
		return returnValue.transform;
	}

	public bool isObjectAvailable(string iTypeName)
	{
		ObjectPool poolObject = m_dictionaryPools[iTypeName];
		return poolObject.HasAvailable();
	}

	/// <summary>
	/// Returns the object to its pool and removes "Balancing" and "Moving" from its name.
	/// </summary>
	public void desactivate(string iType, PoolObjectScript iPoolObject)
	{	
		ObjectPool poolObject = m_dictionaryPools[iType];
		poolObject.Release(iPoolObject);
		iPoolObject.name = iPoolObject.name.Replace("Balancing", string.Empty);
		iPoolObject.name = iPoolObject.name.Replace("Moving", string.Empty);
	}

	public void desactivateEveryPoolObjects()
	{
		for(int i = 0 ; i < m_poolableArray.Length ; ++i)
		{
			m_poolableArray[i].ReturnAll();		
		}
	}

	public void Update () 
	{
		// Objects left of this x are despawned; with the runner at 3000 and a virtual screen width
		// of 1024, the limit is 1976.
		float limitX = GameManager.Runner.position.x - UIManager.VirtualScreenSize.x;
		foreach (ObjectPool pool in m_dictionaryPools.Values)
		{
			pool.DespawnOffscreen(limitX);
		}
	}

	/// <summary>
	/// The exceptions are matched against the prefab's name, not the dictionary key, which can
	/// differ when a PoolType is set explicitly.
	/// </summary>
	public void clearObjectsExcept(params string[] exceptions)
	{
		foreach (ObjectPool pool in m_dictionaryPools.Values)
		{
			string poolType = pool.Prefab.name;
			if(!exceptions.Any(x => x == poolType) )
			{
				pool.ReturnAll();
			}
		}
	}
}
