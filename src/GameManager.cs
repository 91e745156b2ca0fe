/*
 * Runs a timed round and the player's bail sequence. Update counts down and shows the stats screen
 * and retry button near zero, and each Upgrade method raises a stored PlayerPrefs value and hides
 * the stats screen. Bail hides the rider and board, throws physics copies of them, then respawns
 * the player at a free spot.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	
	public UILabel timerLabel;
	
	public AudioClip bailSound;
	public GameObject playerPrefab;
	public GameObject bailPrefab;
	public GameObject bailBoard;
	
	Transform player;
	Transform dude;
	public LayerMask checkSpawnLayers;
	
	public GameObject statsScreen;
	public GameObject againButton;
	bool showEnd;
	PlayerMove playerMove;
	public float timer = 120;
	
	void Awake(){

		player = GameObject.FindGameObjectWithTag("Player").transform;
		dude = player.FindChild("Dude").transform;
		playerMove = player.GetComponent<PlayerMove>();
	}
	
	void Update () {
		timer -= Time.deltaTime;
		timerLabel.text = timer.ToString("F0");
		// The showEnd flag keeps the end screens from being re-enabled every frame after an
		// upgrade hides the stats screen.
		if(timer < 1 && !showEnd){
			statsScreen.SetActive(true);
			againButton.SetActive(true);
			showEnd = true;
		}
		// Clamping keeps the label from counting below zero.
		if(timer < 0){
			timer = 0;
		}
	}
	
	public void UpgradeSpeed(){
		PlayerPrefs.SetFloat("speed",PlayerPrefs.GetFloat("speed") + .007f );		
		statsScreen.SetActive(false);
	}
	
	public void UpgradeJump(){
		PlayerPrefs.SetFloat("jump",PlayerPrefs.GetFloat("jump") + .01f );		
		statsScreen.SetActive(false);
	}	
	
	public void UpgradeSpin(){
		PlayerPrefs.SetFloat("spin",PlayerPrefs.GetFloat("spin") + 25 );		
		statsScreen.SetActive(false);
	}	
	
	public void Again(){
		Application.LoadLevel(Application.loadedLevel);
	}
	
	/// <summary>
	/// Run with StartCoroutine; control and bailing return only after the 1.5 second wait and
	/// respawn.
	/// </summary>
	public IEnumerator Bail(){
		playerMove.enabled = false;
		AudioSource.PlayClipAtPoint(bailSound, player.position);
		playerMove.acceleration *= .1f;
		playerMove.airVelocity = new Vector3(.01f, .01f, .01f);
		Vector3 bailPos = player.position;
		Quaternion bailRot = player.rotation;
		
		dude.gameObject.SetActive(false);
		player.FindChild("Board").gameObject.SetActive(false);
		GameObject dudez = (GameObject)Instantiate(bailPrefab, bailPos, bailRot);
		dudez.rigidbody.AddForce(playerMove.controller.velocity, ForceMode.VelocityChange);
		
		GameObject bord = (GameObject)Instantiate(bailBoard, bailPos - player.transform.up * .4f - player.transform.forward *.3f, bailRot);
		bord.rigidbody.AddForce(playerMove.controller.velocity, ForceMode.VelocityChange);
		yield return new WaitForSeconds(1.5f);
		Destroy(dudez);
		Destroy(bord);
		player.position = GetRespawnPosition(player.position);
		player.localEulerAngles = new Vector3(0, player.rotation.eulerAngles.y,0);
		player.FindChild("Board").gameObject.SetActive(true);
		dude.gameObject.SetActive(true);
		playerMove.enabled = true;
		playerMove.bailing = false;
	}
	
	Vector3 GetRespawnPosition(Vector3 bailPos){
		RaycastHit hit;
		
		// Sweeps a capsule of radius 0.5 upward without limit; while anything on checkSpawnLayers
		// is hit, the point shifts up to one unit per axis and is tested again.
		while(Physics.CapsuleCast(bailPos + Vector3.down * .5f, bailPos + Vector3.up * .5f, .5f, Vector3.up, out hit, Mathf.Infinity, checkSpawnLayers)){
			print("checking spawn");
			bailPos += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
		}
		
		return bailPos;
	}
}
