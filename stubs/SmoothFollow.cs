// Stand-in for the SmoothFollow camera script, which can't be had here: while enabled, it puts its
// object distance behind the target, turned angle degrees about the vertical and height above it,
// looking at the target.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance, height, angle;

    void LateUpdate()
    {
        if (!target)
            return;
        Vector3 behind = Quaternion.Euler(0, angle, 0) * (target.rotation * -Vector3.forward) * distance;
        transform.position = target.position + behind + Vector3.up * height;
        transform.LookAt(target);
    }
}
