/*
 * Component whose empty Start and Update add no behaviour.
 */
using UnityEngine;

public class Cyvotor_AutoHideObject : MonoBehaviour {
	
	void Start () {
		
	}

	void Update () {
		
	}
}
