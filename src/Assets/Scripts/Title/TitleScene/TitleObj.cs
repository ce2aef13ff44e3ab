using UnityEngine;

public class TitleObj : MonoBehaviour
{
	public TitleObj()
	{
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
	}
}
