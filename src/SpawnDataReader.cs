/*
 * Streams spawn records from a binary stream, one record at a time. The constructor reads an Int32
 * record count and pre-reads the first record's name, parent path and position. Each Spawn call
 * instantiates that record through PoolManager, then reads its scale and tagged component data,
 * then pre-reads the next record. Because the stream is read in order, callers must loop on
 * HasMoreEntries and call Spawn once per record; skipping Spawn leaves the stream out of step. The
 * two factories differ only in setup: CreateWithHierarchy rebuilds parent paths under a given
 * transform without pooling, and CreateFromPool pools objects and parents them under PoolManager.
 */
using System;
using System.IO;
using UnityEngine;

public class SpawnDataReader
{
	private readonly BinaryReader reader;

	private readonly bool reproduceHeirarchy;

	private readonly bool usePoolObject;

	private readonly Transform parentTransform;

	/// <summary>
	/// Starts at -1 so the constructor's first readNextObject moves it to record 0.
	/// </summary>
	private int currentObjectIndex = -1;

	private int readObjectCount;

	private Vector3 position;

	private string resourceName;

	private string parentPath;

	private SpawnDataReader(BinaryReader reader, bool reproduceHeirarchy, bool usePoolObject, Transform transform)
	{
		this.reader = reader;
		this.reproduceHeirarchy = reproduceHeirarchy;
		this.usePoolObject = usePoolObject;
		parentTransform = transform;
		readObjectCount = reader.ReadInt32();
		readNextObject();
	}

	private void readNextObject()
	{
		currentObjectIndex++;
		// Past the last record the index equals the count and nothing is read. With a count of 0,
		// HasMoreEntries is false right after construction.
		if (currentObjectIndex >= readObjectCount)
		{
			return;
		}
		// Record layout: marker byte 0, resource name, parent path, marker byte 1, then three
		// floats for position. Scale and component data follow and are read in Spawn.
		if (reader.ReadByte() != 0)
		{
			throw new Exception("Invalid format");
		}
		resourceName = reader.ReadString();
		// Records named BonusCoin are spawned as Coin.
		if (resourceName == "BonusCoin")
		{
			resourceName = "Coin";
		}
		parentPath = reader.ReadString();
		if (reader.ReadByte() != 1)
		{
			throw new Exception("Invalid format");
		}
		position = readVector3();
	}

	public bool HasMoreEntries()
	{
		return currentObjectIndex < readObjectCount;
	}

	public Vector3 GetPosition()
	{
		return position;
	}

	private Vector3 readVector3()
	{
		float x = reader.ReadSingle();
		float y = reader.ReadSingle();
		float z = reader.ReadSingle();
		return new Vector3(x, y, z);
	}

	public Transform Spawn(Vector3 translation)
	{
		Transform spawned = SingletonMonoBehaviour<PoolManager>.Instance.getOrCreateInstance(resourceName, usePoolObject);

		Transform parent;
		if (reproduceHeirarchy)
		{
			parent = findOrCreatePath(parentPath);
		}
		else
		{
			parent = SingletonMonoBehaviour<PoolManager>.Instance.transform;
		}
		spawned.parent = parent;
		// x and y come from the record, z is kept from the spawned instance, and the translation
		// is added to all three. Example: record (10,2), instance z 5 and translation (100,0,0)
		// give (110,2,5).
		spawned.position = new Vector3(position.x, position.y, spawned.position.z) + translation;
		spawned.localScale = readVector3();

        ObjectHelper.SetActive(spawned.gameObject, true);
        readComponentData(spawned);
        readNextObject();

		return spawned;
	}

	private void readComponentData(Transform instance)
	{
		// A block of tagged payloads ends with byte 255. Tags 2 to 8 each read a fixed number of
		// floats into the matching component. Any other tag reads no payload, so the next byte is
		// taken as the next tag.
		byte tag = reader.ReadByte();
		while (tag != 255)
		{
			switch (tag)
			{
			case 2:
			{
				ObstacleBalancingScript balancing = instance.GetComponentInChildren<ObstacleBalancingScript>();
				balancing.rotationAngle = reader.ReadSingle();
				balancing.rotationSpeed = reader.ReadSingle();
				break;
			}
			case 3:
			{
				ObstacleMovingVerticalScript movingVertical = instance.GetComponent<ObstacleMovingVerticalScript>();
				movingVertical.delay = reader.ReadSingle();
				movingVertical.duration = reader.ReadSingle();
				movingVertical.deltaMoveY = reader.ReadSingle();
				break;
			}
			case 4:
			{
				float rotationSpeed = reader.ReadSingle();
				SpinnerRotation spinner = instance.GetComponentInChildren<SpinnerRotation>();
				spinner.m_rotationSpeed = rotationSpeed;
				spinner.updateRotationSpeed();
				break;
			}
			case 5:
			{
				MoveObjectAlongSinusoid sinusoid = instance.GetComponent<MoveObjectAlongSinusoid>();
				sinusoid.m_amplitude = reader.ReadSingle();
				sinusoid.m_period = reader.ReadSingle();
				sinusoid.m_runnerSpeedAttenuation = reader.ReadSingle();
				break;
			}
			case 6:
			{
				WitchScript witch = instance.GetComponent<WitchScript>();
				witch.m_Up = reader.ReadSingle();
				witch.m_Left = reader.ReadSingle();
				witch.m_WarningDuration = reader.ReadSingle();
				witch.m_DownDuration = reader.ReadSingle();
				witch.m_RelativeUpPosition = reader.ReadSingle();
				witch.m_DistanceForBroom = reader.ReadSingle();
				witch.m_maxMoveSpeed = reader.ReadSingle();
				break;
			}
			case 7:
			{
				DonjonDragon dragon = instance.GetComponent<DonjonDragon>();
				// The two floats become the world x positions of the StartTrigger and EndTrigger
				// children; their y and z are kept.
				Transform trigger = dragon.transform.Find("StartTrigger");
				trigger.position = new Vector3(reader.ReadSingle(), trigger.position.y, trigger.position.z);
				trigger = dragon.transform.Find("EndTrigger");
				trigger.position = new Vector3(reader.ReadSingle(), trigger.position.y, trigger.position.z);
				break;
			}
			case 8:
			{
				DonjonWitch donjonWitch = instance.GetComponent<DonjonWitch>();
				donjonWitch.followingSpeed = reader.ReadSingle();
				donjonWitch.speed = reader.ReadSingle();
				donjonWitch.alertApparitionFactor = reader.ReadSingle();
                donjonWitch.warningApparitionFactor = reader.ReadSingle();
				break;
			}
			}
			tag = reader.ReadByte();
		}
		// Components get an OnEnable message after their fields are set. DontRequireReceiver means
		// objects without that method raise no error.
		instance.SendMessage("OnEnable", SendMessageOptions.DontRequireReceiver);
	}

	private Transform findOrCreatePath(string path)
	{
		// Example: Level/Obstacles walks parentTransform, then Level, then Obstacles, creating any
		// node that is missing. Empty segments from a leading or doubled slash leave the current
		// node unchanged.
		string[] segments = path.Split('/');
		Transform node = parentTransform;
		string[] segmentsToWalk = segments;
		foreach (string token in segmentsToWalk)
		{
			node = findOrCreateToken(node, token);
		}
		return node;
	}

	private Transform findOrCreateToken(Transform localParent, string token)
	{
		if (token.Length == 0)
		{
			return localParent;
		}
		Transform child = localParent.Find(token);
		if (child == null)
		{
			child = new GameObject(token).transform;
			child.parent = localParent;
		}
		return child;
	}

	public static SpawnDataReader CreateWithHierarchy(BinaryReader reader, Transform transform)
	{
		return new SpawnDataReader(reader, true, false, transform);
	}

	public static SpawnDataReader CreateFromPool(BinaryReader reader)
	{
		// The null transform is never used, because without hierarchy reproduction
		// findOrCreatePath is not called.
		return new SpawnDataReader(reader, false, true, null);
	}

	public int GetEntryCount()
	{
		return readObjectCount;
	}
}
