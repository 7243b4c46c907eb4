/*
 * Each physics step casts a ray from the bottom of the box collider along the rigidbody's movement
 * since the last step. If it meets the layerMask layers within minimumDistanceBetweenGround, the
 * body is moved so that its bottom rests on the hit point.
 */
using UnityEngine;

public class RunnerCollisionController : MonoBehaviour
{
    #region

    public LayerMask layerMask;

    #endregion

    #region
    public float minimumDistanceBetweenGround = 32;

    #endregion

    #region

    private Vector3 m_lastPosition;
    private Rigidbody m_gameObject;
    private Vector3 m_boxColliderYSize;

    #endregion

    #region
    private void Awake()
    {
        m_gameObject = rigidbody;
        m_lastPosition = m_gameObject.position;
        // Half the collider height as an upward offset; e.g. a height of 64 gives (0, 32, 0).
        m_boxColliderYSize = GetComponent<BoxCollider>().size.y * 0.5f * Vector3.up;
    }

    private void FixedUpdate()
    {
        Vector3 vector = m_gameObject.position - m_lastPosition;
        RaycastHit raycastHit;

        if ( Physics.Raycast(m_gameObject.position - m_boxColliderYSize, vector, out raycastHit, Mathf.Infinity, layerMask.value))
        {
            if ( raycastHit.distance <= minimumDistanceBetweenGround)
                m_gameObject.position = raycastHit.point + m_boxColliderYSize;
        }

        m_lastPosition = m_gameObject.position;
    }
    #endregion
}
