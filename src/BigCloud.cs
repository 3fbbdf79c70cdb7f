/*
 * Moves one large cloud up past the camera at the shared game speed and fades a fog colour on its
 * child material as it passes. Once the cloud rises above the camera, it hands itself back to
 * BigCloudFactory. Start registers the object as the factory's only cloud.
 */
using UnityEngine;

public class BigCloud : MonoBehaviour
{
    public float FogStartDistance = 3f;
    public Color FogStartColor = new Color ( 0.345f, 0.886f, 0.062f, 0f );
    
    public float FogEndDistance = -28;
    public Color FogEndColor = new Color (0.345f, 0.886f, 0.062f, 0f );

    private Material localMaterial;
    
    
    private AnimationCurve anim;
    private Transform localTransform;
    private Transform cameraTransform;

    // Use this for initialization
    void Start ()
    {
        BigCloudFactory.SetCloud(gameObject);
        localTransform = transform;
        cameraTransform = Camera.main.transform;		
        // Reading .material gives this renderer its own material instance, so fog changes affect
        // only this cloud.
        localMaterial = transform.GetChild(0).gameObject.renderer.material;

        anim = AnimationCurve.EaseInOut(FogStartDistance, 0, FogEndDistance, 1);
        localMaterial.SetColor("_FogColor", FogEndColor);
    }

    void OnEnable ()
    {
        localMaterial = transform.GetChild(0).gameObject.renderer.material;
        localMaterial.SetColor("_FogColor", FogEndColor);
    }
    

    void OnDisable ()
    {
        localMaterial.SetColor("_FogColor", FogEndColor);
    }


    // Update is called once per frame
    void Update ()
    {
        Vector3 position = localTransform.position;
        position.y += Time.deltaTime * ObstacleFactory.GlobalSpeed;
        

        if ( position.y > cameraTransform.position.y )
        {
            localMaterial.SetColor("_FogColor", FogEndColor);
            // Deactivation triggers OnDisable, which resets the fog; the position below is still
            // written this frame.
            BigCloudFactory.DespawnCloud();
        }

        localTransform.position = position;

        // start overlay effect while passsing the cloud
        Color color = Color.Lerp(FogStartColor, FogEndColor, anim.Evaluate(localTransform.position.y));
        // Alpha is the fraction of the way from FogStartDistance to FogEndDistance. With the
        // defaults 3 and -28, y = -12.5 gives (-15.5)/(-31) = 0.5, and any y above 3 clamps to 0.
        float progress = (localTransform.position.y - FogStartDistance) / (FogEndDistance - FogStartDistance);
        color.a = Mathf.Clamp01(progress);

        localMaterial.SetColor("_FogColor", color);
    }
}
