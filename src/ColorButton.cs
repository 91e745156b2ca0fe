/*
 * On click, copies this button's UISprite color into the ColorHolder field named by part; any
 * other part string changes nothing.
 */
using UnityEngine;

public class ColorButton : MonoBehaviour {
	
	public string part;
	
	private ColorHolder colorHolder;
	
	void Awake(){
		colorHolder = GameObject.Find("ColorHolder").GetComponent<ColorHolder>();
	}
	
	void OnClick(){
		if(part == "skin"){
			colorHolder.skinColor = transform.GetComponent<UISprite>().color;
		}
		if(part == "top"){
			colorHolder.topColor = GetComponent<UISprite>().color;
		}
		if(part == "bottom"){
			colorHolder.bottomColor = GetComponent<UISprite>().color;
		}
		if(part == "board"){
			colorHolder.boardColor = GetComponent<UISprite>().color;
		}
	}
}
