using UnityEngine;

/// <summary>
/// Empty component holding a place in the car UI.
/// </summary>
public class GameUI_CarUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
