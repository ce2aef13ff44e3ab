using UnityEngine;

public class ResourceDownloadSceneObj
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
