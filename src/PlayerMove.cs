/*
 * Drives the player each physics step from the vertical and horizontal axes and the jump button.
 * While grounded it builds a signed acceleration along the facing direction; at takeoff it
 * captures that motion in airVelocity and holds the horizontal part fixed until landing. In the
 * air, SpinChecker records which named trick blocks the forward ray crosses. On the next grounded
 * step, CheckTricks matches that set, appends trick names to trickList, adds score scaled by
 * combo, and clears the set. Steep wall hits, sideways landings and poor floor alignment call
 * Bail.
 */
using UnityEngine;
using System.Collections.Generic;
using AnimationOrTween;

public class PlayerMove : MonoBehaviour {
	public float score;
	/// <summary>
	/// Multiplies every trick award, so a trick landed at combo 0 scores 0 and only raises combo to
	/// 1.
	/// </summary>
	public int combo;
	public AudioClip jumpClip;
	public AudioClip landClip;
	public Transform torso;
	public float groundAccel;
	/// <summary>
	/// Multiplied into acceleration once per grounded step after input is added; with 0.98 and no
	/// input, acceleration halves in about 34 steps.
	/// </summary>
	public float decel;
	public float jumpGain;
	public float maxJump;
	public float groundTurnSpeed;
	public float airTurnSpeed;
	public float gravity;
	public float killHeight;
	public Vector3 resetPosition;
	public LayerMask trickTriggerLayers;
	public Transform trickSphere;
	public UILabel trickList;
	public UILabel scoreLabel;
	public UILabel comboLabel;
	public UILabel timerLabel;
	public LayerMask floorCheckLayers;
	/// <summary>
	/// Set by Bail and never cleared in this class, so further Bail calls do nothing while it stays
	/// true.
	/// </summary>
	public bool bailing;

	[HideInInspector]
	public CharacterController controller;

	private GameManager gameManager;

	//Trick variables
	public List<string> trickBlocks = new List<string>(); //The most important variable in the game

	//Speed variables
	public float currentSpeed;
	private bool jumping;
	/// <summary>
	/// Per-step motion captured at takeoff. Zero means none is captured, so a nonzero value on a
	/// grounded step marks the landing step.
	/// </summary>
	public Vector3 airVelocity;
	private float jumpHeight;
	/// <summary>
	/// Assigned after turn is computed each step, so turning always uses the previous step's value.
	/// </summary>
	private float currentTurnSpeed;
	/// <summary>
	/// Signed distance per step along transform.forward; negative means riding backwards.
	/// </summary>
	public float acceleration;
	private Vector3 accel;
	/// <summary>
	/// Passed straight to controller.Move, so it is distance per step, not per second.
	/// </summary>
	private Vector3 velocity;
	private float zAngle;
	/// <summary>
	/// Angle still left between the current rotation and the floor-aligned rotation after the last
	/// slerp.
	/// </summary>
	private float angleDifference;
	/// <summary>
	/// Keeps the last floor normal's tilt when the floor raycast misses.
	/// </summary>
	private Quaternion surfaceRotation;

	//Animation variables
	public Animator animatorTorso;
	public Animator animatorLeg;

	//Combo variables
	private int lastFrameCombo;
	private float lastComboIncrease;

	/// <summary>
	/// Adds saved upgrades onto the inspector values; GetFloat returns 0 for a missing key, leaving
	/// the base value. Needs an object named "Manager" carrying a GameManager.
	/// </summary>
	void Awake () {
		controller = GetComponent<CharacterController>();
		gameManager = GameObject.Find("Manager").GetComponent<GameManager>();
		maxJump += PlayerPrefs.GetFloat("jump");
		groundAccel += PlayerPrefs.GetFloat("speed");
		airTurnSpeed += PlayerPrefs.GetFloat("spin");
	}
	void FixedUpdate () {
		JustInCase ();
		
		scoreLabel.text = score.ToString ("F0");
		
		// Combo increases are detected by comparing with the previous step rather than being
		// signalled by the trick code.
		if(lastFrameCombo != combo) { lastComboIncrease = Time.time; } //Check if last frame combo is different then now update
		lastFrameCombo = combo; //Now set last frame combo to the current to check for the extender
		
		// Ends a combo five seconds after its last increase, e.g. last increase at 10 s, reset at
		// about 15.02 s. The reset itself changes combo, which restamps the timer on the next
		// step.
		if(lastComboIncrease + 5f < Time.time) {
			combo = 0;
			trickList.text = string.Empty;
		}
		
		if(combo > 1) { comboLabel.text = "COMBO " + combo; }
		else { comboLabel.text = string.Empty; }
		// Colours change only on these exact values, so combo 4 stays white, and two tricks in one
		// step (5 to 7) skip green.
		if(combo == 0) { comboLabel.color = Color.grey; }
		if(combo == 3) { comboLabel.color = Color.white; }
		if(combo == 6) { comboLabel.color = Color.green; }
		if(combo == 9) { comboLabel.color = Color.yellow; }
		if(combo == 12) { comboLabel.color = Color.magenta; }
		if(combo == 15) { comboLabel.color = Color.red; }
		
		// Input per step, e.g. axis 1, groundAccel 2 and a 0.02 s step give 0.04.
		float currentAccel = (Input.GetAxis("Vertical") * groundAccel) * Time.fixedDeltaTime;
		
		animatorLeg.SetBool("grounded",controller.isGrounded);
		if(controller.isGrounded) {
			animatorLeg.speed = acceleration * 3f;
		} else {
			animatorLeg.speed = 0f;
		}
		if(currentAccel != 0) {
			animatorLeg.SetBool("push",true);
		} else { animatorLeg.SetBool("push",false); }
		
		Vector2 dirVelocity = new Vector2(controller.velocity.x,controller.velocity.z);
		currentSpeed = dirVelocity.magnitude;
		if(controller.isGrounded) {
			// Only position follows in the air, so the sphere keeps its takeoff rotation while the
			// player spins inside it.
			trickSphere.rotation = transform.rotation;
			trickSphere.position = transform.position;
			
			// The score label is rewritten every step, so the tag is re-added each step spent
			// riding backwards.
			if(acceleration < -0.02f) {
				if(!scoreLabel.text.Contains("CANT SEE S***")) {
					scoreLabel.text += "\n CANT SEE S***";
				}
				score += 0.05f;
			} //Oh shit a speed trick has to be done!
			
			velocity.x = transform.forward.x * acceleration;
			velocity.z = transform.forward.z * acceleration;
			velocity.y = transform.forward.y * acceleration;
			
			// Angle between takeoff motion and the current facing, flipped when riding backwards;
			// Unity returns 0 when airVelocity is zero, so plain riding scores nothing here.
			float angleChange = Mathf.Abs(Vector3.Angle(transform.forward*Mathf.Sign(acceleration),airVelocity));
			
			if(angleChange > 60 && angleChange < 120 && airVelocity != Vector3.zero && currentSpeed > 15) {
				Bail(); //BAIL!!!
			}
			
			// Landing turned more than 120 degrees negates acceleration, keeping the travel
			// direction now that the facing is reversed. The stale award is a flat 25 and leaves
			// combo unchanged.
			if(angleChange > 120 && angleChange < 180) {
				if(trickList.text.Contains("FORWARD IS TOO MAINSTREAM")) {
					trickList.text += "\n [sup]STALE[/sup] FORWARD IS TOO MAINSTREAM";
					score += 25;
				}
				else {
					trickList.text += "\n FORWARD IS TOO MAINSTREAM";
					score += 50 * combo;
					combo++;
				}
				acceleration *= -1;
			}
			
			acceleration += currentAccel;
			acceleration *= decel;
			// Runs only on the first grounded step after airtime.
			if(airVelocity != Vector3.zero) {
				float angle = Quaternion.Angle(Quaternion.LookRotation(Vector3.up),surfaceRotation);
				// A landing also needs the body already within 10 degrees of the floor alignment.
				if(Mathf.Abs(angle) > 90.5f && angleDifference < 10) {
					trickList.text += "\n SMOOTH LANDING";
					score += 50 * combo;
					combo++;
				}
				// Landing volume follows fall speed, clamped to 1.5–4.
				AudioSource.PlayClipAtPoint(landClip,transform.position,Mathf.Clamp(-controller.velocity.y*3,1.5f,4f));
			}
			airVelocity = Vector3.zero;
			
			// Called every grounded step; the set only fills in the air, so most calls match
			// nothing.
			CheckTricks ();
		} else {
			trickSphere.position = transform.position;
			SpinChecker ();
			
			// Captured once per airtime, so horizontal speed cannot change until landing.
			if(airVelocity == Vector3.zero) { airVelocity = transform.forward * acceleration; }
			velocity.x = airVelocity.x;
			velocity.z = airVelocity.z;
		}
		
		float turn = (Input.GetAxis("Horizontal") * currentTurnSpeed) * Time.fixedDeltaTime;
		currentTurnSpeed = (controller.isGrounded ? groundTurnSpeed : airTurnSpeed);
		
		animatorTorso.SetFloat("Lean",turn);
		if(controller.isGrounded) {
			// Grounded turning grows with speed, up to ten times at speed 10.
			currentTurnSpeed *= Mathf.Clamp(controller.velocity.magnitude,0f,10f);
		}
		transform.Rotate(0,turn,0);
		
		// Grounded steps get a fixed downward pull; airborne steps get gravity scaled by the step
		// time.
		velocity.y = controller.isGrounded ? velocity.y - 0.15f : velocity.y - gravity * Time.fixedDeltaTime;
		
		// Squash and stretch: target height 0.9 plus vertical speed over 60, at least 0.5.
		torso.localScale = new Vector3(0.6f,Mathf.Lerp(torso.localScale.y,Mathf.Max(0.9f+(controller.velocity.y/60),0.5f),25*Time.fixedDeltaTime),0.7f);
		if(controller.isGrounded) {
			if(Input.GetButton("Jump")) {
				// Charge grows while held, e.g. jumpGain 0.01 and maxJump 0.3 reach the cap in 30
				// steps, squashing the torso to 1 − 0.45 = 0.55.
				jumpHeight = Mathf.Min(jumpHeight += jumpGain,maxJump);
				torso.localScale = new Vector3(0.6f,1-(jumpHeight*1.5f),0.7f);
			}
			if(Input.GetButtonUp("Jump")) {
				// Downward slope motion is dropped and upward slope motion tripled before the
				// charge is added.
				if(velocity.y < 0) {
					velocity.y = 0;
				} else {
					velocity.y *= 3;
				}
				jumping = true;
				AudioSource.PlayClipAtPoint(jumpClip,transform.position,jumpHeight * 6f);
				velocity.y += jumpHeight;
				torso.localScale = new Vector3(0.6f,0.9f,0.7f);
			} else { jumping = false; }
		} else {
			jumpHeight = 0;
			
		}
		
		// jumping is true only on the release step, so this pitch is applied once.
		if(jumping) {
			transform.Rotate(currentAccel*(airTurnSpeed*9),0,0);
		}
		FaceFloorNormal();
		controller.Move(velocity);
	}
	/// <summary>
	/// Contacts on untagged colliders above a point 0.25 below the pivot count as walls: above
	/// speed 17 they bail, and they always bounce, e.g. acceleration 1.0 becomes −0.7.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit hit) {
		Vector3 playerFootLevel = transform.position + Vector3.down*0.25f;
		if(hit.collider.tag == "Untagged") {
			if(hit.point.y > playerFootLevel.y) {
				if(currentSpeed > 17f) {
					Bail();
				}
				acceleration *= -0.7f;
			}
		}
	}
	void FaceFloorNormal () {
		RaycastHit hit;
		if(Physics.Raycast(transform.position,-Vector3.up,out hit,1.5f,floorCheckLayers)) {
			surfaceRotation = Quaternion.FromToRotation(Vector3.up,hit.normal);

			// Keeps the current yaw and tilts it to the floor normal.
			Quaternion wantedRotation = surfaceRotation * Quaternion.AngleAxis (transform.rotation.eulerAngles.y, Vector3.up);
			// Closes 13% of the remaining rotation per step.
			transform.rotation = Quaternion.Slerp (transform.rotation, wantedRotation, 0.13f);//make characters face the directioon needed
			angleDifference = Quaternion.Angle(transform.rotation,wantedRotation);
			if(angleDifference > 55) {	
				Bail();
			}
			
			//Rolling sound
			if(!audio.isPlaying) {
				audio.Play();
				audio.volume = 1.5f;
			}
			// Pitch rises with speed, e.g. speed 40 gives 2.
			audio.pitch = Mathf.Clamp(currentSpeed/20,1,3);
			audio.volume = Mathf.Clamp(currentSpeed/20,3,5);
			
			// The horizontal part of the floor normal pushes the player downhill on slopes.
			velocity += new Vector3(hit.normal.x,0,hit.normal.z)*0.05f;
		} else {
			// No floor within 1.5 units silences the rolling sound.
			audio.Stop();
		}
	}
	void Bail () {
		if(!bailing) {
			gameManager.StartCoroutine("Bail");
			bailing = true;
		}
	}
	/// <summary>
	/// Only position is reset; velocity and acceleration carry over.
	/// </summary>
	void JustInCase () { //Freefall out of the map? Frick that, I'll assume you meant to respawn!
		if(transform.position.y < killHeight) { transform.position = resetPosition; }
	}
	void SpinChecker () {
		RaycastHit hit;
		// The ray has no length limit and follows the player's facing, so spinning sweeps it
		// across the blocks around the takeoff-aligned sphere.
		if(Physics.Raycast(transform.position,transform.forward,out hit,Mathf.Infinity,trickTriggerLayers)) {
			if(hit.transform.tag == "TrickBlock" && !trickBlocks.Contains(hit.transform.name)) {
				trickBlocks.Add(hit.transform.name);
			}
		}
	}
	/// <summary>
	/// Each pattern is tested independently, so one landing can award several tricks; each fresh
	/// one raises combo, making later ones score more. A trick already named in trickList earns
	/// half and no combo.
	/// </summary>
	void CheckTricks () {
		if(trickBlocks.Contains("Front") && trickBlocks.Contains("FrontRight") && trickBlocks.Contains("Right") && trickBlocks.Contains("BackRight") && trickBlocks.Contains("Back")) {
			if(trickList.text.Contains("RIGHT SWITCH")) {
				trickList.text += "\n [sup]STALE[/sup]RIGHT SWITCH";
				score += 50 * combo;
			} else {
				trickList.text += "\n RIGHT SWITCH";
				score += 100 * combo;
				combo++;
			}
		}
		if(trickBlocks.Contains("Front") && trickBlocks.Contains("FrontLeft") && trickBlocks.Contains("Left") && trickBlocks.Contains("BackLeft") && trickBlocks.Contains("Back")) {
			if(trickList.text.Contains("BACKHAND 180")) {
				trickList.text += "\n [sup]STALE[/sup] BACKHAND 180";
				score += 50 * combo;
			} else {
				trickList.text += "\n BACKHAND 180";
				score += 100 * combo;
				combo++;
			}
		}
		if(trickBlocks.Contains("Front") && trickBlocks.Contains("FrontLeft") && trickBlocks.Contains("Left") && trickBlocks.Contains("BackLeft") && trickBlocks.Contains("Back") && trickBlocks.Contains("BackRight") && trickBlocks.Contains("Right") && trickBlocks.Contains("FrontRight")) {
			// Spin direction comes from which side was crossed first in the recorded order.
			if(trickBlocks.IndexOf("FrontLeft") < trickBlocks.IndexOf("BackLeft")) {
				if(trickList.text.Contains("LEFTSIDE AGDG")) {
					trickList.text += "\n [sup]STALE[/sup] LEFTSIDE AGDG";
					score += 100 * combo;
				} else {
					trickList.text += "\n LEFTSIDE AGDG";
					score += 200 * combo;
					combo++;
				}
			} else {
				if(trickList.text.Contains("RIGHT LUDUM DARE")) {
					trickList.text += "\n [sup]STALE[/sup] RIGHT LUDUM DARE";
					score += 100 * combo;
				} else {
					trickList.text += "\n RIGHT LUDUM DARE";
					score += 200 * combo;
					combo++;
				}
			}
		}
		if(trickBlocks.Contains("Front") && trickBlocks.Contains("TopFront") && trickBlocks.Contains("Top") && trickBlocks.Contains("TopBack") && trickBlocks.Contains("Back") && trickBlocks.Contains("DownBack") && trickBlocks.Contains("Down") && trickBlocks.Contains("FrontDown")) {
			if(trickBlocks.IndexOf("TopFront") < trickBlocks.IndexOf("TopBack")) {
				if(trickList.text.Contains("NECK SNAPPER")) {
					trickList.text += "\n [sup]STALE[/sup] NECK SNAPPER";
					score += 300 * combo;
				} else {
					trickList.text += "\n NECK SNAPPER";
					score += 600 * combo;
					combo++;
				}
			} else {
				if(trickList.text.Contains("BALLS OF STEEL")) {
					trickList.text += "\n [sup]STALE[/sup] BALLS OF STEEL";
					score += 300 * combo;
				} else {
					trickList.text += "\n BALLS OF STEEL";
					score += 600 * combo;
					combo++;
				}
			}
		}
		if(trickBlocks.Contains("Front") && trickBlocks.Contains("FrontDownRight") && trickBlocks.Contains("DownRight") && trickBlocks.Contains("DownBackRight") && trickBlocks.Contains("Back") && trickBlocks.Contains("BackLeft") && trickBlocks.Contains("FrontLeft")) {
			if(trickBlocks.IndexOf("FrontDownRight") < trickBlocks.IndexOf("BackLeft")) {
				if(trickList.text.Contains("FRONTSIDE FLIPPER")) {
					trickList.text += "\n [sup]STALE[/sup] FRONTSIDE FLIPPER";
					score += 70 * combo;
				} else {
					trickList.text += "\n FRONTSIDE FLIPPER";
					score += 140 * combo;
					combo++;
				}
			} else {
				if(trickList.text.Contains("BACKWARD FLIPPER")) {
					trickList.text += "\n [sup]STALE[/sup] BACKWARD FLIPPER";
					score += 70 * combo;
				} else {
					trickList.text += "\n BACKWARD FLIPPER";
					score += 140 * combo;
					combo++;
				}
			}
		}
		if(trickBlocks.Contains("Front") && trickBlocks.Contains("FrontDownLeft") && trickBlocks.Contains("DownBottomLeft") && trickBlocks.Contains("DownBackLeft") && trickBlocks.Contains("Back") && trickBlocks.Contains("FrontRight")) {
			if(trickBlocks.IndexOf("FrontDownLeft") < trickBlocks.IndexOf("FrontRight")) {
				if(trickList.text.Contains("LEFTSIDE TORNADO")) {
					trickList.text += "\n [sup]STALE[/sup] LEFTSIDE TORNADO";
					score += 70 * combo;
				} else {
					trickList.text += "\n LEFTSIDE TORNADO";
					score += 140 * combo;
					combo++;
				}
			} else {
				if(trickList.text.Contains("LEFTSIDE DOLPHIN")) {
					trickList.text += "\n [sup]STALE[/sup] LEFTSIDE DOLPHIN";
					score += 70 * combo;
				} else {
					trickList.text += "\n LEFTSIDE DOLPHIN";
					score += 140 * combo;
					combo++;
				}
			}
		}
		// Partial flips: they require the path to stop before the far half of the loop.
		if(trickBlocks.Contains("Front") && trickBlocks.Contains("TopFront") && trickBlocks.Contains("Top") && !trickBlocks.Contains("TopBack") && !trickBlocks.Contains("Back") && !trickBlocks.Contains("DownBack") && !trickBlocks.Contains("Down") && !trickBlocks.Contains("FrontDown")) {
			if(trickList.text.Contains("WEATHER CHECKIN")) {
				trickList.text += "\n [sup]STALE[/sup] WEATHER CHECKIN";
				score += 60 * combo;
			} else {
				trickList.text += "\n WEATHER CHECKIN";
				score += 120 * combo;
				combo++;
			}
		}
		if(trickBlocks.Contains("Front") && !trickBlocks.Contains("TopFront") && !trickBlocks.Contains("Top") && !trickBlocks.Contains("TopBack") && !trickBlocks.Contains("Back") && !trickBlocks.Contains("DownBack") && trickBlocks.Contains("Down") && trickBlocks.Contains("FrontDown")) {
			if(trickList.text.Contains("HEADBANG")) {
				trickList.text += "\n [sup]STALE[/sup] HEADBANG";
				score += 60 * combo;
			} else {
				trickList.text += "\n HEADBANG";
				score += 120 * combo;
				combo++;
			}
		}
		if(trickBlocks.Contains("Front") && trickBlocks.Contains("FrontRight") && trickBlocks.Contains("Right") && !trickBlocks.Contains("BackLeft") && !trickBlocks.Contains("Back")) {
			if(trickList.text.Contains("NOPE WRONG WAY")) {
				trickList.text += "\n [sup]STALE[/sup] NOPE WRONG WAY";
				score += 50 * combo;
			} else {
				trickList.text += "\n NOPE WRONG WAY";
				score += 100 * combo;
				combo++;
			}
		}
		if(trickBlocks.Contains("Front") && trickBlocks.Contains("FrontLeft") && trickBlocks.Contains("Left") && !trickBlocks.Contains("BackLeft") && !trickBlocks.Contains("Back")) {
			if(trickList.text.Contains("NOT THIS WAY EITHER")) {
				trickList.text += "\n [sup]STALE[/sup] NOT THIS WAY EITHER";
				score += 50 * combo;
			} else {
				trickList.text += "\n NOT THIS WAY EITHER";
				score += 100 * combo;
				combo++;
			}
		}
		
		trickBlocks.Clear(); //Get the spin count back to 0 after.
	}
	/// <summary>
	/// Score is kept; only sound, combo and the trick list are reset.
	/// </summary>
	void OnDisable () {
		audio.Stop();
		combo = 0;
		trickList.text = string.Empty;
	}
}
