/*
 * Scrolls this material's main texture in step with the shared game speed. When SpeedFade is set,
 * it also tints the material from MinColor to MaxColor as speed goes from MinSpeed to MaxSpeed,
 * holding the end colours outside that range.
 */
using UnityEngine;

public class FallingUV : MonoBehaviour {
    public float UvHeight;
    
    public bool SpeedFade;

    public float MinSpeed;
    public Color MinColor;

    public float MaxSpeed;
    public Color MaxColor;

    private Material LocalMaterial;
    private AnimationCurve Anim;
	
    private float Speed;

	// Use this for initialization
	void Start () {        
        LocalMaterial = gameObject.renderer.material;
        Anim = AnimationCurve.EaseInOut(MinSpeed, 0, MaxSpeed, 1);
	}
	
	// Update is called once per frame
	void Update () {
        float y = LocalMaterial.GetTextureOffset("_MainTex").y;
        // The offset moves by speed × UvHeight per second: speed 10 with UvHeight 0.01 in a 0.02 s
        // frame shifts it by 0.002. Only v scrolls; u is kept at 0.
        y = y - ObstacleFactory.GlobalSpeed * UvHeight * Time.deltaTime;

        LocalMaterial.SetTextureOffset("_MainTex", new Vector2(0, y));

        Speed = ObstacleFactory.GlobalSpeed;
        if (SpeedFade)
        {
            if (Speed < MinSpeed)
            {
                LocalMaterial.color = MinColor;
            }
            else if (Speed > MaxSpeed)
            {
                LocalMaterial.color = MaxColor;
            }
            else
            {
                LocalMaterial.color = Color.Lerp(MinColor, MaxColor, Anim.Evaluate(Speed));
            }
        }
	}
}
