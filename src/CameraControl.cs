/*
 * Widens the camera's field of view as the shared game speed rises. It eases from MinAngle at
 * MinSpeed to MaxAngle at MaxSpeed and holds the end values outside that range.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    /// <summary>
    /// While this is set, Update leaves the field of view at whatever value it last had.
    /// </summary>
    public static bool LockCamera;
    
    public float MinSpeed;

    public float MaxSpeed;

    public float MinAngle;

    public float MaxAngle;

    private float Speed;
    private AnimationCurve Anim;

    private Camera _localCamera;

    void Start()
    {
        _localCamera = (Camera)GetComponent("Camera");

        Anim = AnimationCurve.EaseInOut(MinSpeed, MinAngle, MaxSpeed, MaxAngle);
    }

    void Update()
    {
        if (!LockCamera)
        {
            Speed = ObstacleFactory.GlobalSpeed;

            if (Speed < MinSpeed)
            {
                _localCamera.fieldOfView = MinAngle;
            }
            else if (Speed > MaxSpeed)
            {
                _localCamera.fieldOfView = MaxAngle;
            }
            else
            {
                _localCamera.fieldOfView = Anim.Evaluate(Speed);
            }
        }
    }
}
