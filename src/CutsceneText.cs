/*
 * Component with empty Start and Update; it does nothing at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutsceneText : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
