/*
 * Moves block toward points in order at moveSpd units per second in FixedUpdate. With isBG it
 * stops at the last point. With isMons it destroys this object and spawns eff there. Otherwise it
 * loops back to the first point. If block is gone, the object destroys itself.
 */
using UnityEngine;

public class moveBlocking : MonoBehaviour
{
    public GameObject block;
    public float moveSpd;
    public Transform currentPoint;
    public Transform[] points;
    public int pointSelection;
    public bool isBG;
    public bool isMons;
    public GameObject eff;

    void Start()
    {
        // pointSelection must be a valid index into points.
        currentPoint = points[pointSelection];
    }

    void FixedUpdate()
    {
        if (block == null)
        {
            Destroy(gameObject);
        }
        else if (isBG)
        {
            // Time.deltaTime inside FixedUpdate returns the fixed step; MoveTowards lands exactly
            // on the target, so the equality below succeeds.
            block.transform.position = Vector3.MoveTowards(block.transform.position, currentPoint.position, Time.deltaTime * moveSpd);
            if (block.transform.position == currentPoint.position)
            {
                pointSelection++;
                if (pointSelection == points.Length)
                {
                    // With 3 points, index 3 drops back to 2, so the block stays at the last
                    // point.
                    pointSelection--;
                }
                currentPoint = points[pointSelection];
            }
        }
        else if (isMons)
        {
            block.transform.position = Vector3.MoveTowards(block.transform.position, currentPoint.position, Time.deltaTime * moveSpd);
            if (block.transform.position == currentPoint.position)
            {
                pointSelection++;
                if (pointSelection == points.Length)
                {
                    Destroy(gameObject);
                    // block's position is still readable because Destroy is deferred to the end of
                    // the frame.
                    Instantiate(eff, block.transform.position, block.transform.rotation);
                    return;
                }
                currentPoint = points[pointSelection];
            }
        }

        else
        {
            block.transform.position = Vector3.MoveTowards(block.transform.position, currentPoint.position, Time.deltaTime * moveSpd);
            if (block.transform.position == currentPoint.position)
            {
                pointSelection++;
                if (pointSelection == points.Length)
                {
                    pointSelection = 0;
                }
                currentPoint = points[pointSelection];
            }
        }
    }
}
