/*
 * Scene subclass storing the scene meant to follow it; its lifecycle overrides are empty.
 */
using UnityEngine;

public class LoadingSceneBase : GameSceneBase
{
	public GameSceneBase		m_nextScene;

	public override void init(){}
	public override void exec(){}
	public override void draw(){}
	public override void exit(){}

	public void setNextScene( GameSceneBase scene ){ m_nextScene = scene; }
}
