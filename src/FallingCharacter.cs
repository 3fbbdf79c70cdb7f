/*
 * Scrubs the character's "Take 001" animation by speed rather than playing it. With LowSpeed 10
 * and HighSpeed 30, speed 20 shows the clip's midpoint, and speeds outside that range clamp to its
 * ends.
 */
using UnityEngine;

public class FallingCharacter : MonoBehaviour {
    	public float LowSpeed;
    	public float HighSpeed;

    	private Animation localAnimation;

   	void OnEnable ()
    	{
        	localAnimation = transform.GetChild(0).gameObject.animation;
    	}
 
       	void Update()
       	{
	    	float rel = Mathf.Clamp01((ObstacleFactory.GlobalSpeed - LowSpeed) / (HighSpeed - LowSpeed));
		localAnimation["Take 001"].normalizedTime = rel;
       	}
}
