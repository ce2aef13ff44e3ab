using UnityEngine;

public class BaseIconObj : TexObj
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public BaseIconObj()
	{
	}

	/// <summary>
	/// 初期化。フレーム毎なら実行処理に入れるべき
	/// </summary>
	public override void init()
	{
	}

	/// <summary>
	/// フレーム毎の描画とタッチ判定処理
	/// </summary>
	public override void exec()
	{
		base.exec();
	}

	/// <summary>
	/// 透過無し画像の描画系コマンド送信
	/// </summary>
	public override void draw()
	{
		base.draw();
	}

	/// <summary>
	/// 終了処理。画面切替毎の終了前に呼ぶべし。
	/// </summary>
	public override void exit()
	{
	}

	public void loadRider(int id)
	{
		load("Graphics/Ss3Res/tex/sample_icon.png");
		setCentering(true);
	}
}
