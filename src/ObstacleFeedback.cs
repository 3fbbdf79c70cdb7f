/*
 * ShowFeedback swaps an obstacle for its feedback model. It disables the Obstacle script, which
 * stops movement and self-release, and ignores collisions with the Character. Update waits until
 * FeedbackAnim plays past one full length, then restores collision and releases the object.
 */
using UnityEngine;

public class ObstacleFeedback : MonoBehaviour {

	public GameObject ObstacleModel;
	public GameObject FeedbackModel;
	public Obstacle ObstacleScript;
	public BoxCollider BoxCollider;
	
	private Animation anim;
	private Collider character;
	private bool showFeedback;
	
	/// <summary>
	/// Restores the obstacle look on every enable.
	/// </summary>
	void OnEnable() {
		FeedbackModel.SetActiveRecursively(false);
		ObstacleModel.SetActiveRecursively(true);
		ObstacleScript.enabled = true;
		showFeedback = false;
	}
	
	void Start() {
		// The scene needs a GameObject named Character that has a collider.
		character = GameObject.Find("Character").collider;
		anim = (Animation)FeedbackModel.GetComponent(typeof(Animation));
	}
	
	void Update() {
		if(showFeedback && anim["FeedbackAnim"].normalizedTime > 1){
			Physics.IgnoreCollision(BoxCollider, character, false);
			ObstacleScript.Release();
		}
	}
	
	public void ShowFeedback(){
		ObstacleScript.enabled = false;
		ObstacleModel.SetActiveRecursively(false);
		FeedbackModel.SetActiveRecursively(true);
		showFeedback = true;
		Physics.IgnoreCollision(BoxCollider, character, true);
	}
}
