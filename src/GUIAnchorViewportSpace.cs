/*
 * Edge anchoring for elements placed in 0–1 viewport coordinates. Once at load, it rescales the
 * distance from the anchored edge by the screen's height-to-width ratio relative to the design's.
 * It also sets the x scale from the y scale.
 */
using UnityEngine;

class GUIAnchorViewportSpace : MonoBehaviour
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

        float ratio = (float)Screen.height / Screen.width;

        float designRatio = DesignHeight / DesignWidth;

        Vector3 position = transform.position;

        Vector3 scale = transform.localScale;

        float newYScale = scale.y * ratio;

        if(Anchor == AnchorPosition.Left)
        {
            // At 1280×720 the ratio is 0.5625 against 0.75, a factor of 0.75, so x 0.1 becomes
            // 0.075.
            float positionX = position.x * (ratio / designRatio);

            // set the new position
            position.x = positionX;
            // The x scale becomes y scale × ratio, giving a pixel width equal to the pixel height;
            // on 1280×720 a y scale of 0.2 gives x 0.1125.
            scale.x = newYScale;
        }
        else if(Anchor == AnchorPosition.Right)
        {
            // switch left and right
            float switchedPositionX = (1f - position.x) * (ratio/designRatio);
            // Measured from the right edge instead: x 0.9 is 0.1 from that edge, which becomes
            // 0.075, so x ends at 0.925.
            position.x = 1f - switchedPositionX;

            scale.x = newYScale;
        }

        transform.position = position;
        transform.localScale = scale;
    }
}
