/*
 * Moves this object up each frame at the shared ObstacleFactory.GlobalSpeed. Once it rises above
 * the main camera it is destroyed, not pooled.
 */
using UnityEngine;

public class HowToPlay : MonoBehaviour 
{
	private Transform localTransform;
	private Transform cameraTransform;
	
	void Start () 
	{
		localTransform = transform;
		cameraTransform = Camera.main.transform;
	}
	
	void Update () 
	{
		Vector3 position = localTransform.position;
		position.y += Time.deltaTime * ObstacleFactory.GlobalSpeed;
		
		if(position.y > cameraTransform.position.y)
		{
			Destroy(gameObject);
		}
		
		localTransform.position = position;
	}
}
