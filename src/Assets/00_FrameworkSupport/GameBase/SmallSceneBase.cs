using UnityEngine;

/// <summary>
/// Small basic class
/// </summary>
public class SmallSceneBase
{
	public virtual void init(){}
	public virtual void exec(){}
	public virtual void draw(){}
	public virtual void exit(){}
}
