/*
 * Keeps the camera at the offset from the target that it had at start, re-placing it after each
 * frame's movement and turning it to face the target.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    Vector3 offset;
    public Transform target;

    // Use this for initialization
    void Start()
    {
        offset = transform.position - target.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        transform.position = target.position + offset;

        // The position was just set to target plus offset, so this vector always equals minus
        // offset and the rotation never changes.
        Vector3 relativePos = target.position - transform.position;
        Quaternion rotation = Quaternion.LookRotation(relativePos);
        transform.rotation = rotation;
    }
    void Update()
    {


    }
}
