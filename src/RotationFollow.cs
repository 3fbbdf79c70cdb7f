/*
 * Each LateUpdate, after other scripts have moved in Update, turns this object around the world's
 * vertical axis through the origin by a share of its yaw gap to Target. This makes it trail the
 * target's heading.
 */
using UnityEngine;

public class RotationFollow : MonoBehaviour {
    public GameObject Target;

    public float Inertia;
    
    private Transform TargetTransform;
    private Transform LocalTransform;

    private float TargetRotation;
    private float Rotation;
    private float PreviousRotation;

    // Use this for initialization
    void Start()
    {
        TargetTransform = Target.transform;
        LocalTransform = transform;
    }
	
    // Update is called once per frame
    void LateUpdate()
    {
        TargetRotation = TargetTransform.rotation.eulerAngles.y;
        PreviousRotation = LocalTransform.localEulerAngles.y;
        float deltaRotation = TargetRotation - PreviousRotation;

        // Wraps the gap into -180..180 so the turn goes the short way: a target of 10 and an own
        // yaw of 350 give -340, corrected to 20.
        if (deltaRotation > 180)
        {
            deltaRotation -= 360;
        }
        else if (deltaRotation < -180)
        {
            deltaRotation += 360;
        }
        // Closes Inertia × deltaTime of the gap per frame: Inertia 5 at 0.02 s turns 10% of a
        // 20-degree gap, which is 2 degrees.
        Rotation = deltaRotation * (Inertia * Time.deltaTime);
        LocalTransform.RotateAround(Vector3.zero, Vector3.up, Rotation);                
    }
}
