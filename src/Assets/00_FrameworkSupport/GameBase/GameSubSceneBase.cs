/*
 * Extends the scene base with links to an owning master scene and a following sub-scene; its
 * lifecycle overrides do nothing.
 */
using UnityEngine;

public class GameSubSceneBase : GameSceneBase
{
	public GameSceneBase		m_masterScene;
	public GameSubSceneBase		m_nextSubScene;
	public bool					m_killOrderFlag;

	public override void init(){}
	public override void exec(){}
	public override void draw(){}
	public override void exit(){}

	public void setMasterScene( GameSceneBase scene ){ m_masterScene = scene; }
	public void setNextSubScene( GameSubSceneBase subScene ){ m_nextSubScene = subScene; }
	/// <summary>
	/// Only sets the flag; no teardown happens here.
	/// </summary>
	public void kill(){ m_killOrderFlag = true; }
}
