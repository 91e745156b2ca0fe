/*
 * Paints the character's parts with the colors stored on the ColorHolder object, which ColorButton
 * clicks change, and repaints every frame while scene 0 is loaded so a new choice shows at once.
 */
using UnityEngine;

public class AssignDudeColors : MonoBehaviour {

	public GameObject head;
	public GameObject body;
	public GameObject arm1;
	public GameObject arm2;
	public GameObject leg1;
	public GameObject leg2;
	public GameObject board;
	
	private ColorHolder colorHolder;
	
	void Awake () {
		colorHolder = GameObject.Find("ColorHolder").GetComponent<ColorHolder>();
		AssignColors();
	}
	
	void OnEnable(){
		AssignColors();
	}
	
	void Update () {
		if(Application.loadedLevel == 0){
			AssignColors();
		}
	}
	
	/// <summary>
	/// The body and board fields are replaced by the objects tagged torso and board, so inspector
	/// values for those two are overwritten.
	/// </summary>
	void AssignColors(){
		body = GameObject.FindGameObjectWithTag("torso");
		body.renderer.material.color = colorHolder.topColor;
		head.renderer.material.color = colorHolder.skinColor;
		arm1.renderer.material.color = colorHolder.topColor;
		arm2.renderer.material.color = colorHolder.topColor;
		leg1.renderer.material.color = colorHolder.bottomColor;
		leg2.renderer.material.color = colorHolder.bottomColor;
		board = GameObject.FindGameObjectWithTag("board");
		board.renderer.material.color = colorHolder.boardColor;
	}
}
