/*
 * Moves a pooled obstacle upward each frame at ObstacleFactory.GlobalSpeed and tints its fog by
 * height. At Start it collects the materials of this object and all its children, then drives
 * their _FogColor. The color follows an eased curve between FogStartColor and FogEndColor, and
 * alpha rises linearly from FogStartDistance to FogEndDistance. Once the object passes above the
 * camera, Release resets the materials and returns it to ObstaclePool.
 */
using UnityEngine;
using System.Collections;

public class Obstacle : MonoBehaviour 
{
	public ObjectType Type;
	
	public float FogStartDistance = 3;
	public Color FogStartColor = new Color(0.345f,0.886f,0.062f,0);
	public float FogEndDistance = -28;
	public Color FogEndColor = new Color(0.345f,0.886f,0.062f,0);
	
	private Material[] localMaterials;
	private bool fadeMaterials = true;
	private Transform localTransform;
	private Transform cameraTransform;
	private AnimationCurve anim;
	
	void Start () 
	{
		localTransform = transform;
		cameraTransform = Camera.main.transform;

		//find materials 
		ArrayList materials = new ArrayList(2);
		FindMaterials(gameObject, materials);

		if(fadeMaterials)
		{
			// The curve maps height FogStartDistance to 0 and FogEndDistance to 1, with ease in
			// and out. It is evaluated on the object's y.
			anim = AnimationCurve.EaseInOut(FogStartDistance, 0, FogEndDistance, 1);
						
			//setup starting state of materials
			localMaterials = new Material[materials.Count];
			for(int i = 0; i < materials.Count; i++)
			{
				localMaterials[i] = (Material)materials[i];
				localMaterials[i].SetColor("_FogColor", FogEndColor);	
			}
		}		
	}
	
	void Update () 
	{
		//move the object towards the character
		Vector3 position = localTransform.position;
		position.y += Time.deltaTime * ObstacleFactory.GlobalSpeed;
		localTransform.position = position;
		
		//move and set the fog material
		if(fadeMaterials)
		{
			Color lerpedColor = Color.Lerp(FogStartColor, FogEndColor, anim.Evaluate(localTransform.position.y));
					
			// Alpha is linear in height, unlike the eased color. With the defaults 3 and -28, y 3
			// gives 0, y -12.5 gives 0.5 and y -28 gives 1. Values outside that range are clamped.
			float fogValue = (localTransform.position.y - FogStartDistance) / (FogEndDistance - FogStartDistance);
			
			lerpedColor.a = Mathf.Clamp01(fogValue);
		
			for(int i = 0; i < localMaterials.Length; i++)
			{
				localMaterials[i].SetColor("_FogColor", lerpedColor);
			}
		}
		
		//check for deactivation
		if(localTransform.position.y > cameraTransform.position.y)
		{
			// Leaving the screen returns the object to the pool instead of destroying it.
			Release();
		}
	}

	public void Release()
	{
		if (fadeMaterials) // reset material so it doesnt flash when active
		{
			foreach (Material material in localMaterials)
			{
				material.SetColor("_FogColor", FogEndColor);
			}

		}
		ObstaclePool.Release(gameObject);
	}
	
	/// <summary>
	/// Walks this object and all its descendants depth-first, adding every material from each
	/// renderer it finds.
	/// </summary>
	private void FindMaterials(GameObject toSearch, ArrayList toStoreIn)
	{
		//test if mesh
		if(toSearch.renderer && toSearch.renderer.materials.Length > 0)
		{
			// Renderer.materials gives this renderer its own material instances, so fog changes
			// don't affect other obstacles that use the same material asset.
			foreach(Material material in toSearch.renderer.materials)
			{
				toStoreIn.Add(material);
			}
		}
		
		//test each child
		for(int i = 0; i < toSearch.transform.childCount; i++)
		{
			FindMaterials(toSearch.transform.GetChild(i).gameObject, toStoreIn);
		}
	}
}
