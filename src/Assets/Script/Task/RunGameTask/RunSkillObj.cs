using UnityEngine;

/// <summary>
/// Unity component whose Start and Update hooks currently do nothing.
/// </summary>
public class RunSkillObj : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}
