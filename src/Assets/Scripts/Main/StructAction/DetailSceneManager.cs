/*
 * Holds the static state and entry points for opening the detail screen on a porter, rider, item
 * or special item, and for returning from it. Each typed overload stores the viewed box and a TYPE
 * in static fields. It then calls the parameterless changeDetailScene, which hides the side menu,
 * parks the live buttons and scrolls under the DETA_KEEP key and switches scenes while keeping the
 * old one. restoreScene undoes that parking once per visit, guarded by m_restoreCompleteFlag. A
 * ten-slot flag array, filled by setNoUseFlagTemplate, marks which actions the detail screen
 * disables. Templates only ever set flags, so resetNoUseFlag is needed to start clean.
 */
using UnityEngine;

/*---------------------------------------------------------------------------------------------------*/
//詳細画面管理クラス
/*---------------------------------------------------------------------------------------------------*/
public class DetailSceneManager
{
	/** タイプ */
	public enum TYPE
	{
		/** 所持データ */
		MY_P = 0,
		MY_R = 1,
		MY_IN = 2,
		MY_IS = 3,

		/** ゲストデータ */
		GUEST_P = 4,
		GUEST_R = 5,

		/** パワーアップ */
		PW_P = 6,
		PW_R = 7,

		/// <summary>
		/// MAX follows the last entry, so it equals 8, the number of detail types.
		/// </summary>
		MAX
	};
	/** 使用不可フラグとそのテンプレート (DetailScene の別名) */
	public class NO_USE : DetailScene.NO_USE {}
	public class NOUSE_TEMPLATE : DetailScene.NO_USE_TEMPLATE {}
	public class NOUSE_FLAG_PATTERN : DetailScene.NO_USE_TEMPLATE {}
	public class SCENE_TYPE : DetailScene.NO_USE_TEMPLATE {}
	/** モード */
	public static bool m_exitRestoreFlag = false;				//詳細シーン終了時に復帰させるかのフラグ
	public static bool m_restoreCompleteFlag = false;			//復帰完了しているかのフラグ
	//データ関連
	public static TYPE m_detailType = TYPE.MY_P;				//現在詳細を表示しているキャラクター
	public static BoxDataPorter m_porterBox = null;				//現在見ているキャラクターのボックスデータ:ポーター
	public static BoxDataRider m_riderBox = null;				//現在見ているキャラクターのボックスデータ:ライダー
	public static BoxDataItem m_itemBox = null;					//現在見ているキャラクターのボックスデータ:アイテム
	public static BoxDataItemSp m_itemSpBox = null;				//現在見ているキャラクターのボックスデータ:アイテム進化用
	public static BoxDataPorter m_strEvolTargetPorter = null;	//現在見ているアイテムの進化先ボックスデータ:ポーター
	public static BoxDataRider m_strEvolTargetRider = null;		//現在見ているアイテムの進化先ボックスデータ:ライダー
	public static BoxDataPorter m_porterBeforeBox = null;	//パワーアップ前のキャラクターのボックスデータ:ポーター
	public static BoxDataRider m_riderBeforeBox = null;		//パワーアップ前のキャラクターのボックスデータ:ライダー
	//売却用
	public static BoxDataPorter m_sellTargetPorter = null;		//売却ターゲットボックスデータ:ポーター
	public static BoxDataRider m_sellTargetRider = null;		//売却ターゲットボックスデータ:ライダー
	public static BoxDataItem m_sellTargetItem = null;			//売却ターゲットボックスデータ:アイテム
	public static BoxDataItemSp m_sellTargetItemSp = null;		//売却ターゲットボックスデータ:アイテム進化用

	/// <summary>
	/// Tint for the detail screen. It starts opaque white, setColorBlack dims it to 0.3 grey and
	/// reset restores white.
	/// </summary>
	public static Color m_detailColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	/// <summary>
	/// One flag per DetailScene.NO_USE index, so valid ids are 0 to 9. A true entry disables that
	/// action, and only resetNoUseFlag clears entries.
	/// </summary>
	public static bool[] m_noUseFlag = new bool[10];
	/// <summary>
	/// Set in changeDetailScene from whether the side menu existed, so that restoreScene recreates
	/// the menu only in that case.
	/// </summary>
	public static bool m_sideMenuFlag = false;

	/*-----------------------------------------------------------------------------------------------*/
	//詳細シーンに変更
	/*-----------------------------------------------------------------------------------------------*/
	public static void changeDetailScene()
	{
		//強制的に操作できないようにする
		if(TutorialManager.checkExecMain() == true){
			// The tutorial template is applied on top of whatever flags are already set, since
			// templates never clear flags.
			setNoUseFlagTemplate(100);
		}

		// Must be read before the delete below, otherwise the side menu would always look absent
		// on return.
		m_sideMenuFlag = MenuSideController.checkExist();

		MenuSideController.delete();
		ScrollManager.sleepAll(true);
		// Buttons and scrolls are stored under DETA_KEEP before reset clears the live lists.
		// Reversing the order would leave nothing for restoreScene to bring back.
		ButtonManager.keepList("DETA_KEEP");
		ScrollManager.keepList("DETA_KEEP");
		ButtonManager.reset();
		ScrollManager.reset();
		SceneManager.changeSceneKeep(new DetailScene());
		// Cleared after the switch so that the next restoreScene call performs its restore exactly
		// once.
		m_restoreCompleteFlag = false;
	}
	/*-----------------------------------------------------------------------------------------------*/
	//詳細シーンへ遷移
	/*-----------------------------------------------------------------------------------------------*/
	public static void changeDetailScene(BoxDataPorter data)
	{
		// Type and box are stored before the switch, so the detail scene finds the box to show in
		// these static fields.
		m_detailType = TYPE.MY_P;
		m_porterBox = data;
		changeDetailScene();
	}
	public static void changeDetailScene(BoxDataRider data)
	{
		m_detailType = TYPE.MY_R;
		m_riderBox = data;
		changeDetailScene();
	}
	public static void changeDetailScene(BoxDataItem data)
	{
		m_detailType = TYPE.MY_IN;
		m_itemBox = data;
		changeDetailScene();
	}
	public static void changeDetailScene(BoxDataItemSp data)
	{
		m_detailType = TYPE.MY_IS;
		m_itemSpBox = data;
		changeDetailScene();
	}
	/*-------------------------------------------------------------------------------------------*/
	//パワーアップシーン専用
	/*-------------------------------------------------------------------------------------------*/
	public static void changeDetailScenePW(BoxDataPorter data, BoxDataPorter dataBefore)
	{
		// The power-up variant also keeps the pre-power-up box, so both before and after are
		// available; the shared switch is the same.
		m_detailType = TYPE.PW_P;
		m_porterBox = data;
		m_porterBeforeBox = dataBefore;
		changeDetailScene();
	}
	public static void changeDetailScenePW(BoxDataRider data, BoxDataRider dataBefore)
	{
		m_detailType = TYPE.PW_R;
		m_riderBox = data;
		m_riderBeforeBox = dataBefore;
		changeDetailScene();
	}
	public static void changeDetailScene(int id)
	{
		// The guest view starts with SELL disabled. Flags set earlier stay on, because templates
		// only set flags.
		setNoUseFlagTemplate((int)DetailScene.NO_USE_TEMPLATE.GUEST);

		// Integer division strips the lowest seven digits, e.g. id 30000045 gives 3, and the
		// result is matched against MasterDataType values. The typed overloads called below then
		// set m_detailType to a MY_ type, not a GUEST one.
		int type = id / 10000000;
		switch(type)
		{
		case (int)MasterDataType.PORTER:
			changeDetailScene(DatabaseManager.getDummyPorter(id));
			break;
		case (int)MasterDataType.RIDER:
			changeDetailScene(DatabaseManager.getDummyRider(id));
			break;
		case (int)MasterDataType.ITEM_SP:
			changeDetailScene(DatabaseManager.getDummyItemSp(id));
			break;

		// Any prefix other than porter, rider or special item is looked up as a plain item.
		default:
			changeDetailScene(DatabaseManager.getDummyItem(id));
			break;
		}
	}

	/*-----------------------------------------------------------------------------------------------*/
	//シーンを元に戻す
	/*-----------------------------------------------------------------------------------------------*/
	public static void restoreScene()
	{
		// Calls after the first do nothing until changeDetailScene clears the flag again.
		if(m_restoreCompleteFlag == true){	return;	}

		m_restoreCompleteFlag = true;
		// The side menu is deleted first and recreated at the end only if it existed when the
		// detail scene opened.
		MenuSideController.delete();
		ButtonManager.restoreList("DETA_KEEP", false);
		ScrollManager.restoreList("DETA_KEEP");
		// Reverses the sleepAll(true) from changeDetailScene once the kept scroll list is back.
		ScrollManager.sleepAll(false);
		if(m_sideMenuFlag == true){	MenuSideController.create(null);	}
	}
	/*-----------------------------------------------------------------------------------------------*/
	//リセット
	/*-----------------------------------------------------------------------------------------------*/
	public static void reset()
	{
		// Clears the viewed and pre-power-up boxes and the tint. Sell targets, evolution targets
		// and the no-use flags keep their values.
		m_porterBox = null;
		m_riderBox = null;
		m_itemBox = null;
		m_itemSpBox = null;
		m_porterBeforeBox = null;
		m_riderBeforeBox = null;
		m_detailColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}
	public static void resetNoUseFlag()
	{
		// The fixed bound of 10 matches the length of m_noUseFlag.
		for(int i = 0; i < 10; i++)
		{
			m_noUseFlag[i] = false;
		}
	}
	public static void setNoUseFlag(int id, bool flag = true)
	{
		// An id outside 0 to 9 throws IndexOutOfRangeException.
		m_noUseFlag[id] = flag;
	}
	public static bool checkNoUseFlag(int id)
	{
		return m_noUseFlag[id];
	}

	public static void setNoUseFlagTemplate(int type)
	{
		// Each case only sets flags to true and never clears any, so two calls give the union of
		// both templates. An unmatched type changes nothing.
		switch(type)
		{
		case (int)DetailScene.NO_USE_TEMPLATE.GUEST:
			setNoUseFlag((int)DetailScene.NO_USE.SELL, true);
			break;
		//所持データ
		case (int)DetailScene.NO_USE_TEMPLATE.MY_P:
			setNoUseFlag((int)DetailScene.NO_USE.SELL, true);
			setNoUseFlag((int)DetailScene.NO_USE.DOUKANYOU, true);
			setNoUseFlag((int)DetailScene.NO_USE.POWERUP, true);
			setNoUseFlag((int)DetailScene.NO_USE.EVOLUTION, true);
			setNoUseFlag((int)DetailScene.NO_USE.KIRO, true);
			setNoUseFlag((int)DetailScene.NO_USE.CHANGE_TEAM, true);
			break;
		// Same as MY_P, except that DOUKANYOU stays usable.
		case (int)DetailScene.NO_USE_TEMPLATE.MY_R:
			setNoUseFlag((int)DetailScene.NO_USE.SELL, true);
			setNoUseFlag((int)DetailScene.NO_USE.POWERUP, true);
			setNoUseFlag((int)DetailScene.NO_USE.EVOLUTION, true);
			setNoUseFlag((int)DetailScene.NO_USE.KIRO, true);
			setNoUseFlag((int)DetailScene.NO_USE.CHANGE_TEAM, true);
			break;
		//アイテム
		case (int)DetailScene.NO_USE_TEMPLATE.MY_IN:
			setNoUseFlag((int)DetailScene.NO_USE.SELL, true);
			setNoUseFlag((int)DetailScene.NO_USE.DOUKANYOU, true);
			setNoUseFlag((int)DetailScene.NO_USE.POWERUP, true);
			setNoUseFlag((int)DetailScene.NO_USE.EVOLUTION, true);
			setNoUseFlag((int)DetailScene.NO_USE.KIRO, true);
			setNoUseFlag((int)DetailScene.NO_USE.CHANGE_TEAM, true);
			setNoUseFlag((int)DetailScene.NO_USE.STR_EVOLUTION, true);
			break;
		//パワーアップ専用
		case (int)DetailScene.NO_USE_TEMPLATE.POWERUP:
			setNoUseFlag((int)DetailScene.NO_USE.POWERUP, true);
			break;
		//強化合成専用
		case (int)DetailScene.NO_USE_TEMPLATE.POWERUP_MATERIAL:
			setNoUseFlag((int)DetailScene.NO_USE.POWERUP, true);
			setNoUseFlag((int)DetailScene.NO_USE.EVOLUTION, true);
			setNoUseFlag((int)DetailScene.NO_USE.KIRO, true);
			setNoUseFlag((int)DetailScene.NO_USE.CHANGE_TEAM, true);
			break;
		case (int)DetailScene.NO_USE_TEMPLATE.DOUKANYOU:
			setNoUseFlag((int)DetailScene.NO_USE.POWERUP, true);
			setNoUseFlag((int)DetailScene.NO_USE.EVOLUTION, true);
			setNoUseFlag((int)DetailScene.NO_USE.KIRO, true);
			break;
		case (int)DetailScene.NO_USE_TEMPLATE.NOT_DOUKANYOU_KIRO:
			setNoUseFlag((int)DetailScene.NO_USE.SELL, true);
			setNoUseFlag((int)DetailScene.NO_USE.POWERUP, true);
			setNoUseFlag((int)DetailScene.NO_USE.EVOLUTION, true);
			setNoUseFlag((int)DetailScene.NO_USE.KIRO, true);
			setNoUseFlag((int)DetailScene.NO_USE.CHANGE_TEAM, true);
			break;
		// Sets the same five flags as NOT_DOUKANYOU_KIRO.
		case (int)DetailScene.NO_USE_TEMPLATE.TUTORIAL:
			setNoUseFlag((int)DetailScene.NO_USE.SELL, true);
			setNoUseFlag((int)DetailScene.NO_USE.POWERUP, true);
			setNoUseFlag((int)DetailScene.NO_USE.EVOLUTION, true);
			setNoUseFlag((int)DetailScene.NO_USE.KIRO, true);
			setNoUseFlag((int)DetailScene.NO_USE.CHANGE_TEAM, true);
			break;
		}
	}

	public static void setColorBlack()
	{
		m_detailColor = new Color(0.3f, 0.3f, 0.3f, 1.0f);
	}
}
