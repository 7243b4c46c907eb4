/*
 * Detects collisions between a few circle owner shapes and many hit-zone shapes. Hit zones are
 * bucketed into 50-unit-wide X blocks counted from −800 and kept in separate static and dynamic
 * rotating arrays. Each LateUpdate re-buckets dynamic shapes, then tests every enabled owner
 * against the blocks its X range covers. On a change of contact, the owner's enter or exit method
 * name is sent to the hit shape. Blocks left of the last owner's range are then cleared and the
 * arrays advance, so only a window of absolute block indices is live at a time.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An owner shape plus the method names sent to shapes it touches. CompareTo orders owners by
/// ascending radius.
/// </summary>
internal class CollidingEntity : System.IComparable<CollidingEntity>
{
    public readonly CircleShape Shape;
    public readonly string EnterCallbackName;
    public readonly string ExitCallbackName;

    public CollidingEntity(CircleShape shape, string triggerEnterCallbackName, string triggerExitCallbackName)
    {
        this.Shape = shape;
        this.EnterCallbackName = triggerEnterCallbackName;
        this.ExitCallbackName = triggerExitCallbackName;
    }

    public int CompareTo(CollidingEntity other)
    {
        return Shape.radius.CompareTo(other.Shape.radius);
    }
}

/// <summary>
/// Fixed-size array addressed by absolute index modulo its length. Example: with 100 slots, index
/// 105 maps to slot 5. firstIndex marks the earliest absolute index still in use.
/// </summary>
public class RotatingArray<T>
{
    private T[] _array;
    private int _firstIndex;

    public RotatingArray(T[] array)
    {
        _array = array;
        _firstIndex = 0;
    }

    public int Count
    {
        get
        {
            return _array.Length;
        }
    }

    public int firstIndex
    {
        get { return _firstIndex; }
    }

    /// <summary>
    /// Sets only the start index; callers clear the slots they leave behind.
    /// </summary>
    public void advance(int index)
    {
        _firstIndex = index;
    }

    public T this[int i]
    {
        get { return _array[i % _array.Length]; }
    }

    public void reset()
    {
        _firstIndex = 0;
    }
}

[AddComponentMenu("BrasaTia/RunnerCollisionDetector")]
public class RunnerCollisionDetector : SingletonMonoBehaviour<RunnerCollisionDetector>
{
    private List<CollidingEntity> ownerShapes = new List<CollidingEntity>();
    private List<Shape> dynamicShapes = new List<Shape>();

    public const float BLOCK_WIDTH = 50;
    public const float FIRST_BLOCK_X = -800;

    public RotatingArray<ShapeBlock> _staticColliderBlocks;
    public RotatingArray<ShapeBlock> _dynamicColliderBlocks;

    public int highlightIndex;

    /// <summary>
    /// Increments every LateUpdate and is stored in Shape.lastTestedFrame. A shape is therefore
    /// tested once per frame, even when it spans several blocks or several owners overlap it.
    /// </summary>
    private int frameId;

    private void init()
    {
        _staticColliderBlocks = createBlocks();
        _dynamicColliderBlocks = createBlocks();
    }

    private static RotatingArray<ShapeBlock> createBlocks()
    {
        // Example: Screen.width 1136 gives 22 × 5 = 110 blocks, covering 5500 world units.
        int blockCount = (int)(Screen.width / BLOCK_WIDTH) * 5;
        ShapeBlock[] array = new ShapeBlock[blockCount];
        for (int i = 0; i < blockCount; ++i)
        {
            array[i] = new ShapeBlock();
        }

        RotatingArray<ShapeBlock> rotatingArray = new RotatingArray<ShapeBlock>(array);
        return rotatingArray;
    }

    public void addCollidingEntity(CircleShape shape, string triggerEnterCallbackName, string triggerExitCallbackName)
    {
        ownerShapes.Add(new CollidingEntity(shape, triggerEnterCallbackName, triggerExitCallbackName));

        // Re-sorting after each add keeps the smaller owners first in the per-frame loop.
        ownerShapes.Sort();
    }

    public void removeCollidingEntity(CircleShape shape)
    {
        int index = ownerShapes.FindIndex(x => x.Shape == shape);
        if (index != -1)
        {
            ownerShapes.RemoveAt(index);
        }
    }

    /// <summary>
    /// Arrays are created on first use. Example: x 130 and radius 20 give (110 + 800)/50 = 18.2 and
    /// (150 + 800)/50 = 19, so blocks 18 and 19. Static shapes stay in their blocks until those
    /// blocks are cleared. Dynamic shapes remember their range for re-bucketing.
    /// </summary>
    public void addHitZone(Shape shape)
    {
        if (_staticColliderBlocks == null)
        {
            init();
        }

        shape.enabled = true;
        shape.colliding = false;
        shape.updateRadius();
        shape.updatePosition();

        float radius = shape.getRadius();
        float posX = shape.worldPosition.x;
        int beginBlockIndex = (int)((posX - radius - FIRST_BLOCK_X) / BLOCK_WIDTH);
        int endBlockIndex = (int)((posX + radius - FIRST_BLOCK_X) / BLOCK_WIDTH);

        RotatingArray<ShapeBlock> blocks = shape.isDynamic ? _dynamicColliderBlocks : _staticColliderBlocks;
        for (int i = beginBlockIndex; i <= endBlockIndex; ++i)
        {
            blocks[i].AddShape(shape);
        }

        if (shape.isDynamic)
        {
            dynamicShapes.Add(shape);

            shape.minBlockIndex = beginBlockIndex;
            shape.maxBlockIndex = endBlockIndex;
        }
    }

    /// <summary>
    /// Moves a dynamic shape from its old block range to its new one. The start is raised to
    /// firstIndex because lower indices wrap onto the slots of the furthest-ahead blocks. Only the
    /// position is refreshed here, not the radius.
    /// </summary>
    private void updateShapeBlocks(Shape shape)
    {
        shape.updatePosition();
        float radius = shape.getRadius();
        float posX = shape.worldPosition.x;
        int beginBlockIndex = (int)((posX - radius - FIRST_BLOCK_X) / BLOCK_WIDTH);
        int endBlockIndex = (int)((posX + radius - FIRST_BLOCK_X) / BLOCK_WIDTH);

        if (beginBlockIndex < _dynamicColliderBlocks.firstIndex)
        {
            beginBlockIndex = _dynamicColliderBlocks.firstIndex;
        }

        for (int i = shape.minBlockIndex; i <= shape.maxBlockIndex; ++i)
        {
            _dynamicColliderBlocks[i].RemoveShape(shape);
        }

        for (int i = beginBlockIndex; i <= endBlockIndex; ++i)
        {
            _dynamicColliderBlocks[i].AddShape(shape);
        }

        shape.minBlockIndex = beginBlockIndex;
        shape.maxBlockIndex = endBlockIndex;
    }

    /// <summary>
    /// The shape stays in its blocks, but the disabled flag makes TestCollisions skip it until
    /// those blocks are cleared.
    /// </summary>
    public void removeHitZone(Shape shape)
    {
        if (shape.isDynamic)
        {
            dynamicShapes.Remove(shape);
        }

        shape.enabled = false;
    }

    public void LateUpdate()
    {
        frameId++;
        if (ownerShapes.Count == 0)
        {
            return;
        }

        foreach (Shape dynamicShape in dynamicShapes)
        {
            updateShapeBlocks(dynamicShape);
        }

        int removeUntil = int.MaxValue;

        // Iterates a copy, so handlers reached through SendMessage can add or remove owners
        // without breaking the loop.
        CollidingEntity[] ownerShapesArray = ownerShapes.ToArray();
        foreach (var collidingEntity in ownerShapesArray)
        {
            CircleShape item = collidingEntity.Shape;
            if (!item.enabled)
            {
                continue;
            }

            item.updatePosition();
            float ownerShapeX = item.worldPosition.x;
            float ownerShapeY = item.worldPosition.y;

            int beginBlockIndex = (int)((ownerShapeX - item.radius - FIRST_BLOCK_X) / BLOCK_WIDTH);
            if (beginBlockIndex < _staticColliderBlocks.firstIndex)
            {
                beginBlockIndex = _staticColliderBlocks.firstIndex;
            }
            
            int endBlockIndex = (int)((ownerShapeX + item.radius - FIRST_BLOCK_X) / BLOCK_WIDTH);

            for (int i = beginBlockIndex; i <= endBlockIndex; ++i)
            {
                _staticColliderBlocks[i].TestCollisions(collidingEntity, ownerShapeY, frameId);
                _dynamicColliderBlocks[i].TestCollisions(collidingEntity, ownerShapeY, frameId);
            }

            // Ends up as the start block of the last enabled owner in radius order.
            removeUntil = beginBlockIndex;
        }

        if (removeUntil == int.MaxValue)
        {
            return;
        }

        // Example: firstIndex 10 and removeUntil 14 clear the slots for 10–13 and move the start
        // to 14; those slots are later reused for indices one array length further on.
        for (int i = _staticColliderBlocks.firstIndex; i < removeUntil; ++i)
        {
            _staticColliderBlocks[i].Clear();
            _dynamicColliderBlocks[i].Clear();
        }

        _staticColliderBlocks.advance(removeUntil);
        _dynamicColliderBlocks.advance(removeUntil);
    }

    /// <summary>
    /// Empties every slot and the owner list and restarts the static start index at 0.
    /// </summary>
    public void reset()
    {
        _staticColliderBlocks.reset();
        for (int i = 0; i < _staticColliderBlocks.Count; ++i)
        {
            _staticColliderBlocks[i].Clear();
            _dynamicColliderBlocks[i].Clear();
        }

        ownerShapes.Clear();
    }
}

/// <summary>
/// Shapes whose X extent overlaps one block column; a shape spanning several blocks appears in each
/// of them.
/// </summary>
public class ShapeBlock
{
    private List<Shape> shapes = new List<Shape>();

    public IEnumerable<Shape> GetShapes()
    {
        return shapes;
    }

    public void AddShape(Shape shape)
    {
        shapes.Add(shape);
    }

    public void RemoveShape(Shape shape)
    {
        shapes.Remove(shape);
    }

    /// <summary>
    /// A cheap Y-interval check runs first, and collideWith decides only if the intervals overlap.
    /// Example: owner y 100 and radius 10 against a zone at y 130 with radius 15 gives 110 &lt;
    /// 115, so no contact. Enter and exit messages are sent only when the shape's colliding flag
    /// changes, and that flag is shared by all owners.
    /// </summary>
    internal void TestCollisions(CollidingEntity collidingEntity, float runnerY, int frameId)
    {
        CircleShape collidingShape = collidingEntity.Shape;
        float collidingShapeRadius = collidingShape.radius;
        
        foreach (Shape shape in shapes)
        {
            if (!shape.enabled || shape.lastTestedFrame == frameId)
            {
                continue;
            }

            shape.lastTestedFrame = frameId;

            float hitZoneY = shape.worldPosition.y;
            float shapeRadius = shape.getRadius();
            
            bool colliding = !(runnerY + collidingShapeRadius < hitZoneY - shapeRadius ||
                runnerY - collidingShapeRadius > hitZoneY + shapeRadius) &&
                shape.collideWith(collidingShape);

            if (colliding)
            {
                if (!shape.colliding)
                {
                    shape.colliding = true;
                    shape.SendMessage(collidingEntity.EnterCallbackName, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                if (shape.colliding)
                {
                    shape.colliding = false;
                    shape.SendMessage(collidingEntity.ExitCallbackName, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public void Clear()
    {
        shapes.Clear();
    }

    public int ShapeCount()
    {
        return shapes.Count;
    }
}
