/*
 * A Unity component whose Start and Update methods do nothing.
 */
using UnityEngine;

public class PreparationObj : MonoBehaviour {
	void Start () 	{
	}
	
	void Update() {
	}
}
