/*
 * Pools instances of one prefab for reuse. Initialize must run before Take or Release, creating
 * initialSize parked copies under the PoolManager. Take moves an instance from the available queue
 * to the active queue and grows the pool when none is left; Release parks an object and makes it
 * available again. DespawnOffscreen walks the active queue in take order, and ReturnAll makes
 * every instance available.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ObjectPool
{
    public Transform Prefab;
    [SerializeField]
    private int initialSize;
    private List<PoolObjectScript> allObjects;
    private Queue<PoolObjectScript> availableObjects;
    /// <summary>
    /// Objects in the order they were taken. Release does not remove them, so some entries may
    /// already be available again.
    /// </summary>
    private Queue<PoolObjectScript> activeObjects = new Queue<PoolObjectScript>(150);

    public void Initialize()
    {
        this.availableObjects = new Queue<PoolObjectScript>(this.initialSize);
        this.allObjects = new List<PoolObjectScript>(this.initialSize);
        for (int i = 0; i < this.initialSize; i++)
        {
            this.CreateInstance(i);
        }
    }

    private void Grow()
    {
        // Grows by about a tenth, rounded up: 10 instances become 11, and 40 become 44.
        int newCount = Mathf.CeilToInt((float) (this.allObjects.Count * 1.1f));
        Debug.LogWarning("Not enought object available in the pool of " + this.Prefab + " -- Increasing from " + this.allObjects.Count + " to " + newCount);
        // Each CreateInstance call adds one item to allObjects, so this loop always ends once the
        // count reaches newCount.
        while (this.allObjects.Count < newCount)
        {
            PoolObjectScript objectScript = this.CreateInstance(this.allObjects.Count);
            // New instances are parked at once so that Take can dequeue one.
            this.Release(objectScript);
        }
    }

    private PoolObjectScript CreateInstance(int i)
    {
        Transform transform = (Transform) UnityEngine.Object.Instantiate(this.Prefab);
        PoolObjectScript component = transform.GetComponent<PoolObjectScript>();
        this.allObjects.Add(component);
        // allObjects[i] is the instance just added. A prefab named Coin at index 4 clones as
        // Coin(Clone) and is renamed Coin005.
        transform.name = this.allObjects[i].name.Replace("(Clone)", string.Empty) + string.Format("{0:000}", i + 1);
        transform.parent = SingletonMonoBehaviour<PoolManager>.Instance.transform;
        return component;
    }

    public PoolObjectScript Take()
    {
        if (!this.HasAvailable())
        {
            this.Grow();
        }
        PoolObjectScript item = this.availableObjects.Dequeue();
        this.activeObjects.Enqueue(item);
        return item;
    }

    public bool HasAvailable()
    {
        return (this.availableObjects.Count != 0);
    }

    public void ReturnAll()
    {
        // Both queues are emptied first so that no instance is queued twice; then each instance is
        // parked in creation order.
        this.availableObjects.Clear();
        this.activeObjects.Clear();
        for (int i = 0; i < this.allObjects.Count; i++)
        {
            this.Release(this.allObjects[i]);
        }
    }

    public void Release(PoolObjectScript objectScript)
    {
        ObjectHelper.SetActive(objectScript.gameObject, false);
        Transform transform = objectScript.transform;
        // Position, rotation and scale are reset so the next Take gets the instance back at the
        // origin with unit scale.
        transform.position = Vector3.zero;
        transform.rotation = new Quaternion();
        transform.localScale = Vector3.one;
        transform.parent = SingletonMonoBehaviour<PoolManager>.Instance.transform;
        this.availableObjects.Enqueue(objectScript);
    }

    public void DespawnOffscreen(float disappearancePoint)
    {
        if (this.activeObjects.Count != 0)
        {
            PoolObjectScript script = this.activeObjects.Peek();
            // Stops at the first object at or right of the point, even if objects taken later lie
            // further left.
            while (script.transform.position.x < disappearancePoint)
            {
                this.activeObjects.Dequeue();
                PoolObjectScript component = script.GetComponent<PoolObjectScript>();
                // An object already released elsewhere (collected, timed out) is not released again.
                if (!this.availableObjects.Contains(script))
                {
                    SingletonMonoBehaviour<PoolManager>.Instance.desactivate(component.PoolType, script);
                }
                if (this.activeObjects.Count == 0)
                {
                    break;
                }
                script = this.activeObjects.Peek();
            }
        }
    }
}
