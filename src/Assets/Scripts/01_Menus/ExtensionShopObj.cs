/****************************************
ボックス拡張オブジェクト
*****************************************/
using System.Collections.Generic;
using UnityEngine;

internal class EXTENSION_MAX
{

	public const int	EX_PORTER_BOX_MAX			=	1000;
	public const int	EX_RIDER_BOX_MAX			=	1000;
	public const int	EX_ITEM_BOX_MAX				=	1000;
	public const	int	EX_FRIEND_RANKUP_MAX		=	30;
	public const	int	EX_FRIEND_SPHERE_MAX		=	70;
	public const	int	EX_WATER_MAX				=	100000000; //水の最大数
}
public class ExtensionShopObj : BaseObj
{
	/// <summary>
	/// Result of checkBoxOver; OVER is tested before LIMIT, so OVER wins when both conditions hold.
	/// </summary>
	public enum		BOX_STATE{
		VACABCY = 0,	//空きあり
		LIMIT,			//操作可能限界数※
		OVER,			//所持可能数※
	};

	//===========================================================
	//メンバ変数
	//===========================================================
	protected	MenuButtonObj[] m_buttonObj = new MenuButtonObj[6];

	/// <summary>
	/// Badge animations for buttons whose box is not VACABCY, each parented to its button.
	/// </summary>
	protected	List<SS5AnimeObj> 	m_boxOverList = new List<SS5AnimeObj>();

	/*************************************************************************/
	//!	コンストラクタ
	/*!
		@param	None
		@retval None
	*/
	/*************************************************************************/
	public ExtensionShopObj()
	{
	}

	/*************************************************************************/
	//!	初期化処理
	/*!
		@param	None
		@retval None
	*/
	/*************************************************************************/
	public override void init()
	{
	}

	/*************************************************************************/
	//!	実行処理
	/*!
		@param	None
		@retval None
	*/
	/*************************************************************************/
	public override void exec()
	{

		this.calcMatrix();

		// Assumes setup has already filled all six button slots; before that, the entries are
		// null.
		for( int i = 0; i < 6; i++ ){
			m_buttonObj[i].exec();
		}

		for( int i = 0; i < m_boxOverList.Count; i++ ){
			m_boxOverList[i].exec();
		}
	}

	/*************************************************************************/
	//!	描画処理
	/*!
		@param	None
		@retval None
	*/
	/*************************************************************************/
	public override void draw()
	{
		for( int i = 0; i < 6; i++ ){
			m_buttonObj[i].draw();
		}
		for( int i = 0; i < m_boxOverList.Count; i++ ){
			m_boxOverList[i].draw();
		}
	}

	/*************************************************************************/
	//!	終了処理
	/*!
		@param	None
		@retval None
	*/
	/*************************************************************************/
	public override void exit()
	{
		base.exit();
	}

	public void	setup()
	{

		// Cleared so that running setup again does not stack badges; the buttons are recreated on
		// every run as well.
		if( m_boxOverList.Count != 0 ){
			m_boxOverList.Clear();
		}

		string[] BOX_BUTTON_STR = { "ポーターBOX拡張", "ライダーBOX拡張", "アイテムBOX拡張", "フレンドリスト拡張", "魔法の瓶拡張", "魔法の粉で拡張" };
		for( int i = 0; i < 6; i++ ){
			m_buttonObj[i] = new MenuButtonObj();
			m_buttonObj[i].load( "Graphics/UI/anim/shop2.bytes" );
			// Two columns and three rows: x = 256 * ((i%2)*2-1) gives -256 for even i and +256 for
			// odd i, and y = -216 - (i/2)*128 gives -216, -344 and -472. For example, i=3 lands at
			// (256, -344).
			m_buttonObj[i].setTransTopXYZ( 256.0f * ((i%2) * 2 - 1) , -216.0f - (i/2 * 128), 0.0f );
			m_buttonObj[i].changeSeq2( 1, i );
			m_buttonObj[i].setSize( 448.0f, 96.0f );

			m_buttonObj[i].regist( BOX_BUTTON_STR[i] );
			m_buttonObj[i].setParentObj(this);

			// The fourth button stays registered, but below rank 20 it is shown in grey, has no
			// touch scaling and uses a different sound.
			if( ( i == 3) && (UserInfo.RANK < 20) ){
				m_buttonObj[i].setTouchScaleMode(0);
				m_buttonObj[i].setColor( 0.7f, 0.7f, 0.7f, 1.0f );
				m_buttonObj[i].setSeID(2);
			}

			// Only indices 0–2 can return a state other than VACABCY, so badges appear on the
			// first three buttons at most.
			if( checkBoxOver(i) != BOX_STATE.VACABCY ){
				addBoxOver( i, checkBoxOver(i) );
			}

		}
	}


	//どのボックスがストップ中かを確認する。


	public BOX_STATE checkBoxOver( int num )
	{
		// Each box is checked for OVER first and then for LIMIT; indices 3–5 always fall through
		// to VACABCY.
		switch(num){
		case 0:
			if( BoxManager.checkBoxOverPorter() == true ){
				return BOX_STATE.OVER;
			}
			if( BoxManager.checkOverPorter() == true ){
				return BOX_STATE.LIMIT;
			}
			break;
		case 1:
			if( BoxManager.checkBoxOverRider() == true ){
				return BOX_STATE.OVER;
			}
			if( BoxManager.checkOverRider() == true ){
				return BOX_STATE.LIMIT;
			}
			break;
		case 2:
			if( BoxManager.checkBoxOverItem() == true ){
				return BOX_STATE.OVER;
			}
			if( BoxManager.checkOverItem() == true ){
				return BOX_STATE.LIMIT;
			}
			break;
		case 3:
			break;
		case 4:
			break;
		case 5:
			break;
		}
		return BOX_STATE.VACABCY;
	}

	public void addBoxOver( int num, BOX_STATE type )
	{
		// A VACABCY state gets no badge.
		if( type == BOX_STATE.VACABCY ){
			return;
		}


		SS5AnimeObj ss5 = null;
		ss5 = new SS5AnimeObj();
		ss5.load( "Graphics/UI/anim/porterridermenu.bytes" );
		// Both badge types sit at y=44 relative to the button. LIMIT uses x=-72 with sequence
		// (2,1), and OVER uses x=-144 with sequence (2,0).
		if( type == BOX_STATE.LIMIT ){
			ss5.setTransXYZ(-72f,44f,0.0f);
			ss5.changeSeq2( 2, 1, false );

		}
		else
		if( type == BOX_STATE.OVER ){
			ss5.setTransXYZ(-144f,44f,0.0f);
			ss5.changeSeq2( 2, 0, false );
		}
		// m_buttonObj[num] must already exist; setup creates it earlier in the same loop
		// iteration.
		ss5.setParentObj( m_buttonObj[num] );
		m_boxOverList.Add( ss5 );
	}
}
