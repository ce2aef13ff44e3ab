using UnityEngine;

/// <summary>
/// Big basic class
/// </summary>
public class BigSceneBase
{
	public virtual void init(){}
	public virtual void exec(){}
	public virtual void draw(){}
	public virtual void exit(){}
}
