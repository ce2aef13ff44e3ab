/*
 * Shows queued item-consumed banners one at a time. Phase 0 takes the next item id from
 * MapData.m_useEquipItemAnnounceList and builds a text label plus a background animation, both
 * parented to this object. The banner then slides in, holds, and slides out while fading, then
 * returns to phase 0 for the next entry. exec computes this object's matrix before updating the
 * children and pushes the shared alpha into both.
 */
using UnityEngine;

/* 装備使用時アナウンスオブジェクト */
public class EquipItemUseAnnounceObj : BaseObj
{
	/* メンバー変数 */
	/* @comment int 進行管理 */
	protected int m_phase;
	/* @comment int 表示時間 */
	protected int m_timer;
	/* @comment float 文字横幅 */
	protected float m_stringW;
	/* @comment float 透明度 */
	protected float m_alpha;
	/* @comment SkillAnnounceFontObj アイテム名オブジェクト */
	protected SkillAnnounceFontObj m_itemNameObj;
	/* @comment SS5AnimeObj ベースオブジェクト */
	protected SS5AnimeObj m_baseObj;

	/* コンストラクタ */
	public EquipItemUseAnnounceObj(){}
	/* 初期化 */
	public override void init(){}
	/* 更新 */
	public override void exec()
	{
		switch (m_phase)
		{
		case 0:
			if (MapData.m_useEquipItemAnnounceList.Count>0)
			{
				setup(MapData.m_useEquipItemAnnounceList[0]);
				MapData.m_useEquipItemAnnounceList.RemoveAt(0);
				m_phase++;
			}
			break;
		/* 登場モーション */
		case 1:
			{
				// setup places the banner m_stringW to the right of the stop at 568, so moving
				// m_stringW/20 a frame reaches it in 20 frames; for example, a 200-wide label
				// moves 10 a frame.
				m_trans.x -= m_stringW/20.0f;
				m_alpha += 0.05f;
				if (m_trans.x <= 480 + 88)
				{
					m_trans.x = 480 + 88;
					m_alpha = 1.0f;
					m_phase++;
				}
			}
			break;
		/* タイマー */
		case 2:
			m_timer++;
			if (m_timer > 90 + 30)
			{
				m_timer = 0;
				m_phase++;
			}
			break;
		/* 消滅モーション */
		case 3:
			m_trans.x -= 12.0f;
			// Alpha drops 0.15 a frame, so the fade-out takes 7 frames from 1.
			m_alpha -= 0.15f;
			if (m_alpha <= 0)
			{
				m_alpha = 0;
				m_phase = 0;
				// Only the label is dropped; the background animation stays and is drawn at alpha
				// 0 until the next setup replaces it.
				m_itemNameObj = null;
			}
			break;
		}

		calcMatrix();

		if (m_baseObj != null)
		{
			m_baseObj.setColor(1.0f, 1.0f, 1.0f, m_alpha);
			m_baseObj.exec();
		}

		if (m_itemNameObj != null)
		{
			m_itemNameObj.setAlpha(m_alpha);
			m_itemNameObj.exec();
		}
	}
	/* 描画 */
	public override void draw()
	{
		if (m_baseObj != null)
			m_baseObj.draw();

		if (m_itemNameObj != null)
			m_itemNameObj.draw();
	}
	/* 開放 */
	public override void exit(){}
	/* セットアップ */
	public void setup(int id)
	{
		m_alpha = 0;

		ItemData dbItem = DatabaseManager.getItem(id);

		/* アイテム名 */
		m_itemNameObj = new SkillAnnounceFontObj();
		m_itemNameObj.setTransXYZ(0, 0, 0);
		m_itemNameObj.setSize(24);
		m_itemNameObj.setColor(0.0f, 0.0f, 0.0f, 1.0f);
		m_itemNameObj.text(dbItem.m_name + "を消費");
		m_itemNameObj.setPlacement(FontObj.PLACE.RIGHT);
		m_itemNameObj.setParentObj(this);
		m_itemNameObj.setShadow(FontObj.SHADOW.EDGE);
		m_itemNameObj.setShadowColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_itemNameObj.setAlpha(m_alpha);

		//位置調整
		m_stringW = m_itemNameObj.getStrWidth();
		setTransTopXYZ(480+88+ m_stringW, -64-32, 0);

		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_baseObj.changeSeq(41, false);
		m_baseObj.setTransXYZ(160 - m_stringW - 12, -26, 0);
		m_baseObj.setParentObj(this);
	}
}
