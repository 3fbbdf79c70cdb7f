/*
 * Moves its object upward each frame at ObstacleFactory.GlobalSpeed and hands it back to WooshPool
 * once it rises above the camera. It plays the woosh sound when it collides with the character.
 */
using UnityEngine;

public class Woosh : MonoBehaviour {
	
	private Transform localTransform;
	private Transform cameraTransform;
	
	
	// Use this for initialization
	void Start () {
		localTransform = transform;
		cameraTransform = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {
				
		Vector3 newPosition = localTransform.position;
		newPosition.y += Time.deltaTime * ObstacleFactory.GlobalSpeed;

		if(newPosition.y > cameraTransform.position.y) {
			WooshPool.ReleaseWoosh(this.gameObject);
		}
		// The position is written even after release, on the now inactive object.
		localTransform.position = newPosition;
	}
	
	public void OnCollideWithCharacter() {
		AudioManager.GetAudioManager().PlayWooshSound();
	}
}
