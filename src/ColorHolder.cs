/*
 * Keeps chosen colors alive across scene loads; Play loads scene index 1.
 */
using UnityEngine;

public class ColorHolder : MonoBehaviour {
	public Color skinColor;
	public Color topColor;
	public Color bottomColor;
	public Color boardColor;
	
	void Awake(){
		DontDestroyOnLoad(gameObject);
	}

	public void Play(){
		Application.LoadLevel(1);
	}
}
