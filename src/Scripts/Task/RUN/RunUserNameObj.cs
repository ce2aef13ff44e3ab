/*
 * Draws a porter's name 264 units above it, repositioned every frame. The name is red-tinted for
 * CPU porters and white otherwise, and the object kills itself once the porter's run ends. setup
 * must supply the porter before the first exec.
 */
using UnityEngine;

/* ユーザー名オブジェクト */
public class RunUserNameObj : BaseObj
{
	/* メンバー変数 */
	/* @comment FontObj フォントオブジェクト */
	protected FontObj m_nameObj;
	/* @comment PorterBaseObj ポーターオブジェクト */
	protected PorterBaseObj m_porterObj;

	/* コンストラクタ */
	public RunUserNameObj(){}
	/* 初期化 */
	public override void init(){}
	/* 更新 */
	public override void exec()
	{
		/* ポーター死亡で消滅 */
		if(m_porterObj.checkRunEnd()){
			// kill is followed by one more position update in this frame.
			kill();
		}

		if (m_nameObj != null)
		{
			m_nameObj.setTransXYZ(m_porterObj.getTrans().x, m_porterObj.getTrans().y + 264, 0);
			m_nameObj.exec();
		}
	}
	/* 描画 */
	public override void draw()
	{
		if (m_nameObj != null)
			m_nameObj.draw();
	}
	/* 開放 */
	public override void exit(){}
	/* セットアップ */
	public void setup(PorterBaseObj obj)
	{
		m_porterObj = obj;

		m_nameObj = new FontObj();
		m_nameObj.setTransXYZ(0, 0, 0);
		m_nameObj.setSize(20);
		if (m_porterObj.checkCPU())
		{
			m_nameObj.setColor(1.0f, 0.3f, 0.3f, 1.0f);
		}
		else
		{
			m_nameObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		}
		m_nameObj.text(m_porterObj.getName());
		m_nameObj.setPlacement(FontObj.PLACE.CENTER);

		m_nameObj.setCameraTrase(false);
	}
}
