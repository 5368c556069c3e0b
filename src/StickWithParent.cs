/*
 * Keeps an object following the parent it starts under, after detaching from it. It either holds
 * the recorded offset or eases toward it.
 */
using UnityEngine;

public class StickWithParent : MonoBehaviour {

	private Vector3 offset;
    GameObject parent;

    public bool simple;

    public bool Angle;

    void Start()
    {
        offset = transform.position - transform.parent.position;

        parent = transform.parent.gameObject;

        transform.parent = null;
    }

    void FixedUpdate()
    {
        if (!simple)
        {
            // The offset turns with the parent, so the follower swings around it as it rotates.
            transform.position = parent.transform.TransformDirection(offset) + parent.transform.position;
        }
        else
        {
            // Simple mode ignores the parent's rotation and closes 10% of the gap each physics
            // step.
            transform.position = Vector3.Lerp(transform.position, offset + parent.transform.position, 0.1f);
        }
        if (Angle)
        {
            transform.rotation = parent.transform.rotation;
        }
    }
}
