/*
 * Once at load, shifts a left- or right-anchored element sideways so it keeps its place near the
 * screen edge when the aspect ratio differs from the 1024×768 design.
 */
using UnityEngine;

class GUIAnchor : MonoBehaviour
{
    public enum AnchorPosition
    {
        Left = 0,
        Right = 1,
        Center = 2
    }

    public AnchorPosition Anchor = AnchorPosition.Center;

    [HideInInspector]
    public float DesignWidth = 1024f;
    [HideInInspector]
    public float DesignHeight = 768f;

    void Awake()
    {
        // no need to move if we are center anchored
        if(Anchor == AnchorPosition.Center) return;

        float ratio = (float)Screen.width / Screen.height;
        float worldWidth = DesignHeight * ratio;

        // Half of the extra width goes to each side. At 1280×720 the ratio is about 1.778 and the
        // width at design height about 1365.3, so a left-anchored element moves about 170.7 units
        // left. A narrower screen gives a negative value and moves it inward.
        float spaceToLoose = (worldWidth - DesignWidth)/2;

        Vector3 position = transform.position;

        if(Anchor == AnchorPosition.Left)
            position.x -= spaceToLoose;
        else if(Anchor == AnchorPosition.Right)
            position.x += spaceToLoose;

        transform.position = position;
    }
}
