/*
 * Stores a group of pool objects as a Base64 string and spawns them back at run time.
 * serializeDirect walks the children and keeps each object that carries a PoolObjectScript. It
 * sorts them by x and writes a count followed by one tagged record per object: start code, pool
 * type, parent path, transform, optional behaviour blocks, end code. instantiateGroup decodes that
 * string into a SpawnDataReader. It then starts a coroutine on the caller's MonoBehaviour that
 * spawns a few entries per frame and raises onObjectInstanciated for each. The stop flag and the
 * listener delegate are state held on this component and shared by its runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class EntityGroupParameters : MonoBehaviour
{
    /// <summary>
    /// Tag bytes of the binary record: each optional block in savePoolObject begins with its tag,
    /// and each record ends with EndOfObjectCode.
    /// </summary>
    internal const byte PoolObjectStartCode = 0;
    internal const byte TransformCode = 1;
    internal const byte ObstacleBalancingCode = 2;
    internal const byte ObstacleMovingVerticalCode = 3;
    internal const byte SpinnerCode = 4;
    internal const byte SinusoidMovementCode = 5;
    internal const byte WitchCode = 6;
    internal const byte DonjonDragonCode = 7;
    internal const byte DonjonWitchCode = 8;
    internal const byte EndOfObjectCode = 255;

    public bool isRepeatable;
    /// <summary>
    /// When false, EntityIntervalSystem still spawns the group but does not advance its next spawn
    /// position or the floor's group end.
    /// </summary>
    public bool isAffectingInterval = true;
    public float    groupWidth;

    private Transform m_Transform;

    public Transform CachedTransform
    {
        get
        {
            if (m_Transform == null)
            {
                m_Transform = transform;
            }
            return m_Transform;
        }
    }

    /// <summary>
    /// Holds the Base64 of the bytes written by serializeDirect. A null or empty value makes both
    /// getSerializedPoolObjectIterator and deserializeDirect throw.
    /// </summary>
    public string serializedString;

    private bool m_StopInstanciation;

    /// <summary>
    /// The backing delegate stays private so the spawn coroutine can set it to null once a run
    /// ends, which drops every listener added for that run.
    /// </summary>
    private Action<Transform> _onObjectInstanciated;

    public event Action<Transform> onObjectInstanciated
    {
        add
        {
            _onObjectInstanciated += value;
        }
        remove
        {
            _onObjectInstanciated -= value;
        }
    }

    public void instantiateGroup(Vector3 iParentPosition, MonoBehaviour coroutineExecutor, int maxInstanciationPerFrame)
    {
        deserializeFromString(iParentPosition, coroutineExecutor, maxInstanciationPerFrame);
    }

    private void deserializeFromString(Vector3 iParentPosition, MonoBehaviour coroutineExecutor, int maxInstanciationPerFrame)
    {
        // The reader is created before the coroutine starts, and the stop flag is cleared so that
        // a stop from an earlier run does not cancel this one.
        var iterator = getSerializedPoolObjectIterator();
        m_StopInstanciation = false;
        // The coroutine belongs to coroutineExecutor, so it keeps running only while that object's
        // GameObject stays active.
        coroutineExecutor.StartCoroutine(instanciateEntityGroup(iterator, iParentPosition, maxInstanciationPerFrame));
    }

    private IEnumerator instanciateEntityGroup(SpawnDataReader iterator, Vector3 iParentPosition, int maxInstanciationPerFrame)
    {
        yield return null;  //first frame usually have frame rate problems, so we wait
        // stopInstanciation ends the loop between frames. The callback is only cleared once the
        // entries are exhausted, so a stopped run keeps its listeners.
        while (iterator.HasMoreEntries() && m_StopInstanciation == false)
        {
            for (int i = 0; i < maxInstanciationPerFrame; i++) //to avoid frame rate drops
            {
                if (!iterator.HasMoreEntries())
                {
                    _onObjectInstanciated = null;   //this is done because we only want that callback to last for one generation
                    yield break;
                }
                // Each entry is spawned at the shared parent position, and listeners receive the
                // spawned Transform immediately.
                var instance = iterator.Spawn(iParentPosition);
                if (_onObjectInstanciated != null)
                {
                    _onObjectInstanciated(instance);
                }
            }
            yield return null;
        }
        // The while loop also ends here when a batch consumed the final entry exactly, so the
        // listeners are cleared on this path as well.
        if (!iterator.HasMoreEntries())
        {
            _onObjectInstanciated = null;   //this is done because we only want that callback to last for one generation
        }
    }

    public void serializeDirect()
    {
        // Builds the byte stream in memory; the layout starts with an Int32 count written before
        // any record.
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);

        List<PoolObjectScript> poolObjects = new List<PoolObjectScript>();

        // Collection stops at the first PoolObjectScript on each branch, so objects nested inside
        // another pool object are not written as records of their own.
        collectPoolObjects(transform, poolObjects);

        // Sorting by world x stores the records from left to right, so reading them in sequence
        // spawns them in that order.
        poolObjects.Sort(poolObjectSorter);

        writer.Write(poolObjects.Count);
        foreach (PoolObjectScript poolObject in poolObjects)
        {
            savePoolObject(poolObject, writer);
        }
        
        byte[] bytes = stream.ToArray();
        Debug.Log("serialized byte[] : " + bytes.Length);

        string base64String = System.Convert.ToBase64String(bytes);
        Debug.Log("string size : " + base64String.Length);

        serializedString = base64String;
    }

    private int poolObjectSorter(PoolObjectScript poolObject1, PoolObjectScript poolObject2)
    {
        // Compares world-space x only. Objects with equal x have no guaranteed relative order,
        // because List.Sort is not stable.
        return Comparer<float>.Default.Compare(poolObject1.transform.position.x, poolObject2.transform.position.x);
    }

    private void savePoolObject(PoolObjectScript poolObject, BinaryWriter binaryWriter)
    {
        // The record header holds the start tag, the pool type and the path of the object's parent
        // relative to this group. TransformCode follows, then world position and local scale as
        // three floats each.
        binaryWriter.Write(PoolObjectStartCode);
        binaryWriter.Write(poolObject.PoolType);
        binaryWriter.Write(getPath(poolObject.transform));
        binaryWriter.Write(TransformCode);
        writeVector3(poolObject.transform.position, binaryWriter);
        writeVector3(poolObject.transform.localScale, binaryWriter);
        ObstacleMovingVerticalScript movingVertical = poolObject.GetComponentInChildren<ObstacleMovingVerticalScript>();
        if (movingVertical != null)
        {
            binaryWriter.Write(ObstacleMovingVerticalCode);
            binaryWriter.Write(movingVertical.delay);
            binaryWriter.Write(movingVertical.duration);
            binaryWriter.Write(movingVertical.deltaMoveY);
        }
        // The spinner block is written only when exactly one SpinnerRotation exists on the object
        // or its children; none or several write no block.
        SpinnerRotation[] lTaggedRotatingCandle = poolObject.GetComponentsInChildren<SpinnerRotation>();
        if (lTaggedRotatingCandle.Length == 1)
        {
            binaryWriter.Write(SpinnerCode);
            binaryWriter.Write(lTaggedRotatingCandle[0].m_rotationSpeed);
        }

        // Balanced Line
        ObstacleBalancingScript balancedLine = poolObject.GetComponent<ObstacleBalancingScript>();
        if (balancedLine == null)
        {
            balancedLine = poolObject.GetComponentInChildren<ObstacleBalancingScript>();
        }
        if (balancedLine != null)
        {
            binaryWriter.Write(ObstacleBalancingCode);
            binaryWriter.Write(balancedLine.rotationAngle);
            binaryWriter.Write(balancedLine.rotationSpeed);
        }

        // Sinusoid
        MoveObjectAlongSinusoid sinusoid = poolObject.GetComponent<MoveObjectAlongSinusoid>();
        // The sinusoid, witch and donjon witch blocks look only at the object itself, not at its
        // children.
        if(sinusoid != null)
        {
            binaryWriter.Write(SinusoidMovementCode);
            binaryWriter.Write(sinusoid.m_amplitude);
            binaryWriter.Write(sinusoid.m_period);
            binaryWriter.Write(sinusoid.m_runnerSpeedAttenuation);
        }

        //Witch
        WitchScript witch = poolObject.GetComponent<WitchScript>();
        if(witch != null)
        {
            binaryWriter.Write(WitchCode);
            binaryWriter.Write(witch.m_Up);
            binaryWriter.Write(witch.m_Left);
            binaryWriter.Write(witch.m_WarningDuration);
            binaryWriter.Write(witch.m_DownDuration);
            binaryWriter.Write(witch.m_RelativeUpPosition);
            binaryWriter.Write(witch.m_DistanceForBroom);
            binaryWriter.Write(witch.m_maxMoveSpeed);
        }
        //DragonBag
        if(poolObject.GetComponent<DonjonDragon>() != null)
        {
            binaryWriter.Write(DonjonDragonCode);
            // Transform.Find returns null when the named child is absent, so a DonjonDragon object
            // needs StartTrigger and EndTrigger children for this write to succeed. Their world x
            // values are stored.
            binaryWriter.Write(poolObject.transform.Find("StartTrigger").position.x);
            binaryWriter.Write(poolObject.transform.Find("EndTrigger").position.x);
        }
        //DonjonWitch
        var donjonWitch = poolObject.GetComponent<DonjonWitch>();
        if (donjonWitch != null)
        {
            binaryWriter.Write(DonjonWitchCode);
            binaryWriter.Write(donjonWitch.followingSpeed);
            binaryWriter.Write(donjonWitch.speed);
            binaryWriter.Write(donjonWitch.alertApparitionFactor);
            binaryWriter.Write(donjonWitch.warningApparitionFactor);
        }

        // The end tag is written after whichever optional blocks applied, and those blocks always
        // appear in the fixed order of this method.
        binaryWriter.Write(EndOfObjectCode);
    }

    private void writeVector3(Vector3 position, BinaryWriter binaryWriter)
    {
        binaryWriter.Write(position.x);
        binaryWriter.Write(position.y);
        binaryWriter.Write(position.z);
    }

    /// <summary>
    /// Walks from the object's parent up to, but not including, this transform, joining names with
    /// '/'. For Group/Section/Row/Coin it returns Section/Row, and an object directly under the
    /// group gives an empty string.
    /// </summary>
    private string getPath(Transform transform)
    {
        string iPath = string.Empty;
        while (transform.parent != this.transform)
        {
            transform = transform.parent;
            if (iPath.Length > 0)
            {
                iPath = transform.name + '/' + iPath;
            }
            else
            {
                iPath = transform.name;
            }
        }
        return iPath;
    }

    private void collectPoolObjects(Transform transform, List<PoolObjectScript> poolObjects)
    {
        // A match is recorded, and its subtree is not searched any further.
        if (transform.GetComponent<PoolObjectScript>() != null)
        {
            poolObjects.Add(transform.GetComponent<PoolObjectScript>());
            return;
        }

        int childCount = transform.childCount;

        for (int i = 0; i < childCount; ++i)
        {
            collectPoolObjects(transform.GetChild(i), poolObjects);
        }
    }

    public SpawnDataReader getSerializedPoolObjectIterator()
    {
        if(string.IsNullOrEmpty(serializedString))
        {
            throw new System.Exception("no serialization data");
        }

        // Each call decodes a fresh stream, so several readers over the same data never share a
        // read position.
        byte[] bytes = System.Convert.FromBase64String(serializedString);

        MemoryStream stream = new MemoryStream(bytes);
        BinaryReader reader = new BinaryReader(stream);

        return SpawnDataReader.CreateFromPool(reader);
    }

    public void deserializeDirect()
    {
        if (string.IsNullOrEmpty(serializedString))
        {
            throw new System.Exception("no serialization data");
        }

        byte[] bytes = System.Convert.FromBase64String(serializedString);

        MemoryStream stream = new MemoryStream(bytes);
        BinaryReader reader = new BinaryReader(stream);

        // Unlike the run-time path, this reader is created with the group's own transform. Every
        // entry is spawned in one call with a zero parent position, with no frame spreading and no
        // listeners.
        SpawnDataReader iterator = SpawnDataReader.CreateWithHierarchy(reader, transform);

        while (iterator.HasMoreEntries())
        {
            iterator.Spawn(new Vector3());
        }
        
    }

    /// <summary>
    /// Only sets the flag read by the spawn coroutine's while condition, so spawning stops before
    /// the next batch and objects already spawned stay in place.
    /// </summary>
    public void stopInstanciation()
    {
        m_StopInstanciation = true;
    }
}
