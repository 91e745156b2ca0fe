/*
 * Eases the camera toward the target's position every frame, and turns it toward the target's
 * rotation only while the player's controller is grounded.
 */
using UnityEngine;

public class CamFollow : MonoBehaviour {

	public float followSpeed;
	public float turnSpeed;
	
	public Transform target;

	PlayerMove playerMove;
	
	void Awake(){
		playerMove = target.GetComponent<PlayerMove>();
	}
	
	void Update () {
		transform.position = Vector3.Lerp(transform.position,target.position, followSpeed * Time.deltaTime);
		if(playerMove.controller.isGrounded){
			transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, turnSpeed * Time.deltaTime);
		}
	}
}
