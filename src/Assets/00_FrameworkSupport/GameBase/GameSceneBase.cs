using UnityEngine;

/// <summary>
/// Scene basic class
/// </summary>
public class GameSceneBase
{
	public int m_outUseExecOrder = 0;
	public int m_outUseDrawOrder = 0;

    public string m_sceneKey;

	/// <summary>
	/// Initialize processing
	/// When you inherit, write a process
	/// </summary>
	public virtual void		init(){}

	/// <summary>
	/// process
	/// </summary>
	public virtual void		exec(){}

	/// <summary>
	/// Drawing processing
	/// </summary>
	public virtual void		draw(){}

	/// <summary>
	/// Processing at the time of destruction
	/// </summary>
	public virtual void		exit(){}

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public GameSceneBase()
    {
    }

    /// <summary>
    /// アプリ停止(ポーズ)への移行が発生した場合の処理
    /// (　task処理が止まったあとに呼びだされる)
    /// </summary>
    public virtual void applicationPause()
    {
    }

    /// <summary>
    /// アプリ再開への移行が発生した場合の処理
    /// ( task処理が開始される前に呼びだされる )
    /// </summary>
    public virtual void applicationResume()
    {
    }

    /// <summary>
    /// タスク管理者の取得
    /// </summary>
    public virtual TaskManager getTaskManager()
    {
        return null;
    }

    /// <summary>
    /// フレームレートの設定
    /// </summary>
    public virtual void frameRate()
    {
        Application.targetFrameRate = 30;
    }

    /// <summary>
    /// スタックから復帰
    /// </summary>
    public virtual void restoreProc()
    {
    }

    public virtual string getSceneKey()
    {
        return m_sceneKey;
    }
}
