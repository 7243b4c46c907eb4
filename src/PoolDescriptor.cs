/*
 * Holds a pool type name in a serializable class, set directly or through the constructor.
 */
using UnityEngine;
[System.Serializable]
public class PoolDescriptor
{
    public string PoolTypeName;

    public PoolDescriptor()
    {
    }

    /// <summary>
    /// Runs the empty constructor first, then stores the given name.
    /// </summary>
    public PoolDescriptor( string iPoolTypeName ) : this()
    {
        this.PoolTypeName = iPoolTypeName;
    }
}
