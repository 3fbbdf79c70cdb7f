/*
 * Scrolls a cloud layer upward at the shared game speed, tinting it from StartColor to EndColor as
 * its height goes from StartHeight to EndSpeed. Once it rises half a CloudHeight past the camera,
 * it jumps back to its parent's position with a new random spin. This lets one object repeat as an
 * endless stream.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    public float CloudHeight;

    public float StartHeight;
    public Color StartColor;

    public float EndSpeed;
    public Color EndColor;

    private Transform localTransform;
    private Transform cameraTransform;
    private Material LocalMaterial;
    private AnimationCurve Anim;

    private float resetY;
    private float halfSize;

    // Use this for initialization
    void Start()
    {
        localTransform = transform;
        cameraTransform = Camera.main.transform;

        // .material gives this cloud its own material copy, so tinting it leaves other clouds
        // unchanged.
        LocalMaterial = gameObject.renderer.material;

        resetY = cameraTransform.position.y - (3 * CloudHeight);
        halfSize = CloudHeight / 2;

        localTransform.RotateAround(Vector3.up, Random.Range(0, 360));
        Anim = AnimationCurve.EaseInOut(StartHeight, 0, EndSpeed, 1);
    }

    // Update is called once per frame
    void Update ()
    {
        Vector3 localPosition = localTransform.position;
        localPosition.y += Time.deltaTime * ObstacleFactory.GlobalSpeed;

        
        // The tint uses the position before this frame's move, while the wrap check below uses the
        // new position.
        if (localTransform.position.y < StartHeight)
        {
            LocalMaterial.color = StartColor;
        }
        else if (localTransform.position.y > EndSpeed)
        {
            LocalMaterial.color = EndColor;
        }
        else
        {
            LocalMaterial.color = Color.Lerp(StartColor, EndColor, Anim.Evaluate(localTransform.position.y));
        }

        if (localPosition.y > (cameraTransform.position.y + halfSize))
        {
            localPosition = localTransform.parent.position;
            localTransform.RotateAround(Vector3.up, Random.Range(0, 360));

            // After a wrap, this colour replaces the tint set above for the current frame.
            LocalMaterial.color = StartColor;
        }

        localTransform.position = localPosition;
    }
}
