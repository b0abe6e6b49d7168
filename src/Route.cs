/*
 * Draws, in the editor only, a cubic Bezier curve from four control points as spheres every 0.05
 * of t, plus the handle lines from point 0 to 1 and from 2 to 3.
 */
using UnityEngine;

public class Route : MonoBehaviour
{
    public Transform[] controlPoints;
    private Vector2 gizmosPosition;

    private void OnDrawGizmos()
    {
        for (float t = 0f; t <= 1; t += .05f)
        {
            // Bernstein form of the cubic; t = 0 gives point 0 and t = 1 gives point 3.
            gizmosPosition = Mathf.Pow(1-t, 3) * controlPoints[0].position + 3 * Mathf.Pow(1-t, 2) * t * controlPoints[1].position + 3 * (1-t) * Mathf.Pow(t,2) * controlPoints[2].position + Mathf.Pow(t, 3) * controlPoints[3].position;
            Gizmos.DrawSphere(gizmosPosition, .25f);
        }
        Gizmos.DrawLine(new Vector2(controlPoints[0].position.x, controlPoints[0].position.y), new Vector2(controlPoints[1].position.x, controlPoints[1].position.y));
        Gizmos.DrawLine(new Vector2(controlPoints[2].position.x, controlPoints[2].position.y), new Vector2(controlPoints[3].position.x, controlPoints[3].position.y));
    }


}
