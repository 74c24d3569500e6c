/*
 * Draws an editor outline of this object's 2D collider in m_Color. A box collider gets a four-edge
 * rectangle and a circle collider gets a solid sphere. OnDrawGizmos repeats the collider lookup on
 * every draw. It then sets the gizmo matrix to the object's local-to-world transform, so the
 * collider's local offset and size land in scene space. The previous gizmo color and matrix are
 * restored afterwards.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

public class ProjectileGizmo : MonoBehaviour {

    public Color m_Color = Color.green;

    private BoxCollider2D boxCollider2D;
    private CircleCollider2D circleCollider2D;
    /// <summary>
    /// Chooses the branch OnDrawGizmos takes; when both collider types are present the box collider
    /// wins.
    /// </summary>
    private bool isBoxCollider;
    private Vector2 size;
    private Vector2 offset;
    private Vector3 beginPoint;
    private Vector3 endPoint;

    /// <summary>
    /// If neither collider type is present, isBoxCollider stays false and nothing is drawn.
    /// </summary>
    void OnEnable() {
        if (transform.HasComponent<BoxCollider2D>())
        {
            boxCollider2D = GetComponent<BoxCollider2D>();
            isBoxCollider = true;
        }
        else if(transform.HasComponent<CircleCollider2D>())
        {
            circleCollider2D = GetComponent<CircleCollider2D>();
            isBoxCollider = false;
        }
    }

    void OnDrawGizmos() {
        // Looked up here too, as the editor draws gizmos without calling OnEnable.
        OnEnable();
        Matrix4x4 oldMatrix = Gizmos.matrix;
        // Because drawing happens in local space, offset and size are used as they are, and the
        // transform's position, rotation and scale come in through the matrix.
        Gizmos.matrix = transform.localToWorldMatrix;

        Color oldColor = Gizmos.color;
        Gizmos.color = m_Color;
        if (isBoxCollider)
        {
            size = boxCollider2D.size;
            offset = boxCollider2D.offset;
            // Edges run bottom, right, top, left between corners at offset ± size/2; e.g. offset
            // (0,0) and size (2,1) give corners (±1, ±0.5).
            beginPoint = new Vector3(offset.x - size.x/2, offset.y - size.y/2, 0);
            endPoint = new Vector3(offset.x + size.x/2, offset.y - size.y/2, 0);
            Gizmos.DrawLine(beginPoint, endPoint);
            beginPoint = new Vector3(offset.x + size.x/2, offset.y - size.y/2, 0);
            endPoint = new Vector3(offset.x + size.x/2, offset.y + size.y/2, 0);
            Gizmos.DrawLine(beginPoint, endPoint);
            beginPoint = new Vector3(offset.x + size.x/2, offset.y + size.y/2, 0);
            endPoint = new Vector3(offset.x - size.x/2, offset.y + size.y/2, 0);
            Gizmos.DrawLine(beginPoint, endPoint);
            beginPoint = new Vector3(offset.x - size.x/2, offset.y + size.y/2, 0);
            endPoint = new Vector3(offset.x - size.x/2, offset.y - size.y/2, 0);
            Gizmos.DrawLine(beginPoint, endPoint);
        }
        else if (circleCollider2D != null)
        {
            offset = circleCollider2D.offset; 
            // DrawSphere fills a sphere rather than outlining it, centred on the collider's local
            // offset with the collider's radius.
            Gizmos.DrawSphere(offset, circleCollider2D.radius);
        }
       
        // Restoring both values keeps this object's color and matrix from leaking into gizmos
        // drawn later.
        Gizmos.color = oldColor;
        Gizmos.matrix = oldMatrix;
    }

}
