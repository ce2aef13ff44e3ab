/*
 * Builds and runs the main detail view for a porter, rider, item or special item. Each setup
 * overload records its kind in m_type (0 to 3) and builds the picture, parameter panel, rarity
 * stars and, for porters and riders, the lock button. setupButton then adds the sale, power-up and
 * evolve buttons that DetailSceneManager.checkNoUseFlag allows and that the stored data supports.
 * updataButton and updataLock re-derive button states and the lock sprite from the stored box
 * data, so call them after that data changes. exec and draw visit the same children in the same
 * order with null checks, so any part that was never built is skipped.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 詳細データ
/// </summary>
public class DetailObj : BaseObj
{
	/// <summary>
	/// 0 is porter, 1 is rider, 2 is item and 3 is special item, as set by the setup methods.
	/// </summary>
	protected int			m_type;

	protected BoxDataPorter	m_porter;
	protected BoxDataRider	m_rider;
	/// <summary>
	/// Only the BoxDataItem overload fills this field. The special-item overload keeps no
	/// reference, so updataButton sees no data for it and leaves the sale button enabled.
	/// </summary>
	protected BoxDataItem	m_itemN;

	protected TexObj		m_detPicObj;

	protected DetailParamObj m_detParamObj;

	protected SS5AnimeObj	m_rarityBaseObj;
	protected MenuButtonObj	m_lockObj;
	protected MenuButtonObj	m_buttonSaleObj;
	protected MenuButtonObj	m_buttonStrObj;
	protected MenuButtonObj	m_buttonEvoObj;

	protected List<SS5AnimeObj>	m_rarityStarObj;


	/// <summary>
	/// コンストラクタ
	/// </summary>
	public DetailObj()
	{
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void init()
	{
	}

	/// <summary>
	/// 毎フレーム
	/// </summary>
	public override void exec()
	{
		calcMatrix();

		if(m_detPicObj != null)
		{
			m_detPicObj.exec();
		}

		// 背景
		if(m_rarityBaseObj != null)
		{
			m_rarityBaseObj.exec();
		}

		// ロック
		if( m_lockObj != null )
		{
			m_lockObj.exec();
		}

		// ボタン
		if(m_buttonSaleObj != null)
		{
			m_buttonSaleObj.exec();
		}

		// ボタン
		if(m_buttonStrObj != null)
		{
			m_buttonStrObj.exec();
		}

		// ボタン
		if(m_buttonEvoObj != null)
		{
			m_buttonEvoObj.exec();
		}

		// レア度
		if(m_rarityStarObj != null)
		{
			for(int i=0; i<m_rarityStarObj.Count; ++i)
			{
				m_rarityStarObj[i].exec();
			}
		}

		// パラメーター
		if(m_detParamObj != null)
		{
			m_detParamObj.exec();
		}
	}

	/// <summary>
	/// 描画
	/// </summary>
	public override void draw()
	{
		// 詳細画像
		if(m_detPicObj != null)
		{
			m_detPicObj.draw();
		}

		// 背景
		if(m_rarityBaseObj != null)
		{
			m_rarityBaseObj.draw();
		}

		// ロック
		if( m_lockObj != null )
		{
			m_lockObj.draw();
		}

		// ボタン
		if(m_buttonSaleObj != null)
		{
			m_buttonSaleObj.draw();
		}

		// ボタン
		if(m_buttonStrObj != null)
		{
			m_buttonStrObj.draw();
		}

		// ボタン
		if(m_buttonEvoObj != null)
		{
			m_buttonEvoObj.draw();
		}

		// レア度
		if(m_rarityStarObj != null)
		{
			for(int i=0; i<m_rarityStarObj.Count; ++i)
			{
				m_rarityStarObj[i].draw();
			}
		}

		// パラメーター
		if(m_detParamObj != null)
		{
			m_detParamObj.draw();
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void exit()
	{
	}

	/// <summary>
	/// 詳細画像セット
	/// </summary>
	public void setupDetailPic( string path )
	{
		// The picture is tinted with the RGB of DetailSceneManager.m_detailColor, and its alpha is
		// forced to 1.
		m_detPicObj = new TexObj();
		m_detPicObj.load(path);
		m_detPicObj.setTransTopXYZ(-280.0f, -380.0f, 0.0f);
		m_detPicObj.setCentering(true);
		m_detPicObj.setParentObj(this);
		m_detPicObj.setColor(DetailSceneManager.m_detailColor.r, DetailSceneManager.m_detailColor.g ,DetailSceneManager.m_detailColor.b, 1.0f);
	}

	/// <summary>
	/// レア度
	/// </summary>
	public void setupRarity(int num)
	{
		// レベル下地
		m_rarityBaseObj = new SS5AnimeObj();
		m_rarityBaseObj.load("Graphics/UI/anim/detail.bytes");
		m_rarityBaseObj.changeSeq(18, false);
		m_rarityBaseObj.setTransTopXYZ(-464.0f, -139.0f, 0.0f);
		m_rarityBaseObj.setParentObj(this);

		// レベル星
		m_rarityStarObj = new List<SS5AnimeObj>();
		SS5AnimeObj obj = null;
		// Stars are placed 36 units apart starting at -82 on the base. For example, rarity 3 gives
		// x = -82, -46 and -10. A num of zero or below builds none.
		for(int i=0; i<num; ++i)
		{
			obj = new SS5AnimeObj();
			obj.load("Graphics/UI/anim/detail.bytes");
			obj.changeSeq(19, false);
			obj.setTransXYZ( -82.0f + 36*i, 20.0f, 0.0f);
			obj.setParentObj(m_rarityBaseObj);
			m_rarityStarObj.Add(obj);
		}
	}

	/// <summary>
	/// ロックセットアップ
	/// </summary>
	public void setupLock(int flag)
	{
		// When the LOCK flag is set, m_lockObj stays null, and updataLock then does nothing.
		if( DetailSceneManager.checkNoUseFlag(DETAIL_NO_USE.LOCK) )
		{
			return;
		}
		m_lockObj = new MenuButtonObj();
		m_lockObj.load("Graphics/UI/anim/detail.bytes");
		// The lock value picks the frame within sequence 15, the same way updataLock refreshes it.
		m_lockObj.changeSeq2(15, flag);
		m_lockObj.setTransBottomXYZ(-500.0f, 88.0f, 0.0f);
		m_lockObj.setParentObj(this);
		m_lockObj.setSize(76.0f, 76.0f);
		m_lockObj.regist("ロック");
	}

	/// <summary>
	/// 魔獣・ライダー・アイテム共通項目セットアップ
	/// </summary>
	public void setupPRCommon()
	{
	}

	/// <summary>
	/// 共通項目セットアップ
	/// </summary>
	public void setupCommonP()
	{
		m_type = 0;	// 魔獣用

		// The texture is created without a load and without the tint that setupDetailPic applies.
		// setupP and setupR load the image afterwards.
		m_detPicObj = new TexObj();
		m_detPicObj.setTransTopXYZ(-280.0f, -380.0f, 0.0f);
		m_detPicObj.setCentering(true);
		m_detPicObj.setParentObj(this);
	}

	/// <summary>
	/// 共通項目セットアップ
	/// </summary>
	public void setupCommonR()
	{
		m_type = 1;	// ライダー用

		m_detPicObj = new TexObj();
		m_detPicObj.setTransTopXYZ(-280.0f, -380.0f, 0.0f);
		m_detPicObj.setCentering(true);
		m_detPicObj.setParentObj(this);
	}

	/// <summary>
	/// 魔獣セットアップ
	/// </summary>
	public void setupP(int id)
	{
		// This method builds from a master id, not a box entry, so m_porter stays null.
		// setupButton and updataButton then treat the view like an item.
		PorterData pData = DatabaseManager.getPorter(id);
		SkillData  sData = DatabaseManager.getSkillData(pData.m_characteristic);

		// 共通項目
		setupCommonP();

		// レアリティセットアップ
		setupRarity(pData.m_rarity);

		// 詳細画像セットアップ
		m_detPicObj.load(PATH_TEX.DETAIL_PORTER(id));
	}

	/// <summary>
	/// ライダーセットアップ
	/// </summary>
	public void setupR(int id)
	{
		RiderData rData = DatabaseManager.getRider(id);
		SkillData sData = DatabaseManager.getSkillData(rData.m_skill);

		// 共通項目
		setupCommonR();

		// レアリティセットアップ
		setupRarity(rData.m_rarity);

		// 詳細画像セットアップ
		m_detPicObj.load(PATH_TEX.DETAIL_RIDER(id));
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void setup(BoxDataPorter porter)
	{
		m_type = 0;		// 魔獣用
		m_porter = porter;

		// 共通項目
		setupDetailPic(PATH_TEX.DETAIL_PORTER(m_porter.m_id));

		// パラメーター
		m_detParamObj = new DetailParamObj();
		// Porters place the panel at y -304 and riders at -328. Only these two kinds get the
		// experience gauge.
		m_detParamObj.setTransTopXYZ(264.0f, -304.0f, 0.0f);
		m_detParamObj.setParentObj(this);
		m_detParamObj.setup(m_porter);
		m_detParamObj.setupExpGauge();

		// 共通項目
		setupRarity(m_porter.m_mdata.m_rarity);

		// ロック
		setupLock(m_porter.m_lock);
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void setup(BoxDataRider rider)
	{
		m_type = 1;		// ライダー用
		m_rider = rider;

		// 共通項目
		setupDetailPic(PATH_TEX.DETAIL_RIDER(m_rider.m_id));

		// パラメーター
		m_detParamObj = new DetailParamObj();
		m_detParamObj.setTransTopXYZ(264.0f, -328.0f, 0.0f);
		m_detParamObj.setParentObj(this);
		m_detParamObj.setup(m_rider);
		m_detParamObj.setupExpGauge();

		// 共通項目
		setupRarity(m_rider.m_mdata.m_rarity);

		// ロック
		setupLock(m_rider.m_lock);
	}

	public void setup(BoxDataItem item)
	{
		m_type = 2;
		m_itemN = item;

		// パラメーター
		m_detParamObj = new DetailParamObj();
		m_detParamObj.setTransTopXYZ(0.0f, -364.0f, 0.0f);
		m_detParamObj.setParentObj(this);
		m_detParamObj.setup(item);

		// レアリティ
		if (item != null && item.m_mdata != null)
		{
			setupRarity(item.m_mdata.m_rarity);
		}
	}

	public void setup(BoxDataItemSp item)
	{
		m_type = 3;

		// パラメーター
		m_detParamObj = new DetailParamObj();
		m_detParamObj.setTransTopXYZ(0.0f, -364.0f, 0.0f);
		m_detParamObj.setParentObj(this);
		m_detParamObj.setup(item);

		// レアリティ
		if (item!=null && item.m_mdata != null)
		{
			setupRarity(item.m_mdata.m_rarity);
		}
	}


	public void updataPW()
	{
		// One of the setup overloads must have run first, because m_detParamObj is used here
		// without a null check.
		m_detParamObj.updataPW();
	}
	/// <summary>
	/// ボタンセットアップ
	/// </summary>
	public void setupButton()
	{
		// 売却
		if( !DetailSceneManager.checkNoUseFlag(DETAIL_NO_USE.SALE) )
		{
			m_buttonSaleObj = new MenuButtonObj();
			m_buttonSaleObj.load("Graphics/UI/anim/detail.bytes");
			m_buttonSaleObj.changeSeq2(13, 0);
			m_buttonSaleObj.setTransBottomXYZ(90.0f, 48.0f, 0.0f);
			m_buttonSaleObj.setParentObj(this);
			m_buttonSaleObj.setSize(140.0f, 70.0f);
			m_buttonSaleObj.regist("売却");
			// Without a porter or rider, neither the power-up nor the evolve button exists, so the
			// sale button takes the evolve button's slot at x 446.
			if( m_porter == null && m_rider == null )
			{
				m_buttonSaleObj.setTransBottomXYZ(446.0f, 48.0f, 0.0f);
			}
		}

		// 強化
		if( !DetailSceneManager.checkNoUseFlag(DETAIL_NO_USE.POWER_UP) )
		{
			if (m_porter != null || m_rider != null)
			{
				m_buttonStrObj = new MenuButtonObj();
				m_buttonStrObj.load("Graphics/UI/anim/detail.bytes");
				m_buttonStrObj.changeSeq2(14, 1);
				m_buttonStrObj.setTransBottomXYZ(268.0f, 48.0f, 0.0f);
				m_buttonStrObj.setParentObj(this);
				m_buttonStrObj.setSize(140.0f, 70.0f);
				m_buttonStrObj.regist("強化");
			}

		}

		// 進化
		if( !DetailSceneManager.checkNoUseFlag(DETAIL_NO_USE.EVOL) )
		{
			// The evolve button is built only when the master data has an m_evolveID above 0.
			// Items never get it.
			int flag = 0;

			if( m_porter != null )
			{
				if( m_porter.m_mdata.m_evolveID > 0 )
				{
					flag = 1;
				}
			}
			else if (m_rider != null)
			{
				if (m_rider.m_mdata.m_evolveID > 0)
				{
					flag = 1;
				}
			}

			if( flag == 1)
			{
				m_buttonEvoObj = new MenuButtonObj();
				m_buttonEvoObj.load("Graphics/UI/anim/detail.bytes");
				m_buttonEvoObj.changeSeq2(14, 0);
				m_buttonEvoObj.setTransBottomXYZ(446.0f, 48.0f, 0.0f);
				m_buttonEvoObj.setParentObj(this);
				m_buttonEvoObj.setSize(140.0f, 70.0f);
				m_buttonEvoObj.regist("進化");
			}
		}

		// This call sets the initial enabled state of the buttons just created.
		updataButton();
	}

	public void updataButton()
	{
		// The checks go porter, then rider, then item, and only the first non-null one is used.
		// For a locked porter (m_lock 1), the sale button is disabled whatever the other check
		// returns.
		int lockFlag = 0;
		int orgFlag = 0;

		if( m_porter != null )
		{
			lockFlag = m_porter.m_lock;

			if( OrganaizationManager.checkOrgP(m_porter.m_boxID) )
			{
				orgFlag = 1;
			}
		}
		else if ( m_rider != null)
		{
			lockFlag = m_rider.m_lock;

			if( OrganaizationManager.checkOrgR(m_rider.m_boxID) )
			{
				orgFlag = 1;
			}
		}
		else if( m_itemN != null )
		{
			if( OrganaizationManager.checkOrgI(m_itemN.m_boxID) )
			{
				orgFlag = 1;
			}
		}

		if( m_buttonSaleObj != null )
		{
			if( lockFlag == 1 || orgFlag == 1 )
			{
				m_buttonSaleObj.disable();
			}
			else
			{
				m_buttonSaleObj.enable();
			}
		}

		// The power-up button exists only for a porter or rider, so the default true is always
		// overridden by checkPowerUp.
		if (m_buttonStrObj != null)
		{
			bool flag = true;

			if (m_porter != null )
			{
				if (!m_porter.checkPowerUp())
				{
					flag = false;
				}
			}
			else if (m_rider != null)
			{
				if (!m_rider.checkPowerUp())
				{
					flag = false;
				}
			}

			if (!flag)
			{
				m_buttonStrObj.disable();
			}
			else
			{
				m_buttonStrObj.enable();
			}
		}
	}

	public void updataLock()
	{
		// The two checks are independent. If both box references are set, the rider's lock value
		// is applied last.
		if( m_lockObj != null )
		{
			if (m_porter != null )
			{
				m_lockObj.changeSeq2(15, m_porter.m_lock);
			}

			if (m_rider != null)
			{
				m_lockObj.changeSeq2(15, m_rider.m_lock);
			}
		}
	}

	public int getType()
	{
		return m_type;
	}


	public BoxDataPorter getBoxPorter()
	{
		return m_porter;
	}

	public BoxDataRider getBoxRider()
	{
		return m_rider;
	}

	/// <summary>
	/// 能力値情報にタッチしているか
	/// </summary>
	public bool checkTouchAbility()
	{
		// This returns false when no parameter panel was built, as in setupP or setupR.
		if (m_detParamObj == null)
		{
			return false;
		}

		return m_detParamObj.checkTouchAbility();
	}

	/// <summary>
	/// 能力値情報にタッチ中か
	/// </summary>
	public string getTouchAbilityStr()
	{
		// This returns null when no parameter panel was built. Otherwise it forwards the panel's
		// string.
		if (m_detParamObj == null)
		{
			return null;
		}

		return m_detParamObj.getTouchAbilityStr();
	}
}
