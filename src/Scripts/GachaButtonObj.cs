/*
 * Sets up a gacha menu button from a GachaData and the player's balance, and chooses its animation
 * frame and the number overlays drawn on it. One of the setup methods is called after
 * construction. Each sets m_type to 0, or to -1 when the player cannot afford the draw; in that
 * case the button is either re-registered as a purchase button or disabled, and it gets no number
 * overlays. exec and draw run the base button first and then the count and cost NumObj overlays,
 * which are parented to the button.
 */
using UnityEngine;
//
// ガチャボタンObj
//	
public class GachaButtonObj : MenuButtonObj
{	
	// タイプ
	protected int m_type;
	// ガチャデータ
	protected GachaData m_data;
	// 回数数字
	protected NumObj m_numCountObj;
	// 必要ポイント数字
	protected NumObj m_numPointObj;

	// 初期化
	public override void init()
	{
	}
	
	// 毎フレーム毎の処理
	public override void exec()
	{
		base.exec();
		// 回数数字
		if (m_numCountObj != null) {
			m_numCountObj.exec();
		}
		// 必要ポイント数字
		if (m_numPointObj != null) {
			m_numPointObj.exec();
		}
	}
	
	// 描画
	public override void draw()
	{
		base.draw();
		// 回数数字
		if (m_numCountObj != null) {
			m_numCountObj.draw();
		}
		// 必要ポイント数字
		if (m_numPointObj != null) {
			m_numPointObj.draw();
		}
	}
	
	// 解放
	public override void exit()
	{
		base.exit();
	}
	
	// 手動セットアップ
	public void setup(GachaData data)
	{
		// m_type 0 marks a usable button; the setup methods below set -1 when the cost is more
		// than the balance, and getType exposes it.
		m_type = 0;
		m_data = data;
	}

	// 回数セットアップ
	public void setupPR(GachaData data)
	{	
		m_type = 0;
		m_data = data;
		
		int needPoint = 0;
		int seq = 0;
		// A nonzero paid cost takes precedence, and then m_sphere_free is never checked. seq picks
		// frame 5 of sequence 3 for paid and 4 for free. If both costs are zero, seq stays 0 and
		// needPoint stays 0.
		if(m_data.m_sphere_pay != 0){
			needPoint = m_data.m_sphere_pay;
			seq = 5;
			// Not enough paid spheres: frame 0 for a single draw and 1 otherwise. The button is
			// registered under a purchase name with the count appended, so 10 draws gives
			// 有償スフィア購入10.
			if(needPoint > UserInfo.SPHERE_PAY){
				m_type = -1;
				load("Graphics/UI/anim/gacha.bytes");
				if(m_data.m_charaCount == 1){
					changeSeq2(29, 0);
				} else {
					changeSeq2(29, 1);
				}
				registOut();
				regist("有償スフィア購入"+data.m_charaCount.ToString());
				return;
			}
		} else if(m_data.m_sphere_free != 0){
			needPoint = m_data.m_sphere_free;
			seq = 4;
			// Not enough free spheres: unlike the paid case, the button is disabled instead of
			// renamed, with frame 0 for a single draw and 3 otherwise.
			if(needPoint > UserInfo.SPHERE_FREE){
				m_type = -1;
				load("Graphics/UI/anim/gacha.bytes");
				if(m_data.m_charaCount == 1){
					changeSeq2(28, 0);
				} else {
					changeSeq2(28, 3);
				}
				disable();
				return;
			}
		}
		
		load("Graphics/UI/anim/gacha.bytes");
		changeSeq2(3, seq);
		
		// The count overlay sits at (-60, 16) relative to the button and the cost overlay at (41,
		// -18); being parented, both follow the button's transform.
		m_numCountObj = new NumObj(2, 20);
		m_numCountObj.load("Graphics/UI/anim/gacha.bytes");
		m_numCountObj.setNumTransXYZ(-60, 16, 0);
		m_numCountObj.setNumSeq(32);
		m_numCountObj.setNum(m_data.m_charaCount, true);
		m_numCountObj.setPlacement(NumObj.PLACEMENT.CENTER);
		m_numCountObj.setParentObj(this);
		
		m_numPointObj = new NumObj(2, 16);
		m_numPointObj.load("Graphics/UI/anim/gacha.bytes");
		m_numPointObj.setNumTransXYZ(41, -18, 0);
		m_numPointObj.setNumSeq(31);
		m_numPointObj.setNum(needPoint, true);
		m_numPointObj.setPlacement(NumObj.PLACEMENT.CENTER);
		m_numPointObj.setParentObj(this);
	}
	
	// 無料セットアップ
	public void setupFree(GachaData data)
	{
		m_type = 0;
		m_data = data;
		
		// Only single draws are checked against GACHA_POINT. Any other count always gets overlays,
		// whatever the balance.
		if(m_data.m_charaCount == 1 && UserInfo.GACHA_POINT < m_data.m_point){
			m_type = -1;
			changeSeq2(28, 2);
			disable();
			return;
		}
		
		m_numCountObj = new NumObj(2, 20);
		m_numCountObj.load("Graphics/UI/anim/gacha.bytes");
		m_numCountObj.setNumTransXYZ(-68, 16, 0);
		m_numCountObj.setNumSeq(32);
		m_numCountObj.setNum(m_data.m_charaCount, true);
		m_numCountObj.setPlacement(NumObj.PLACEMENT.CENTER);
		m_numCountObj.setParentObj(this);
		
		// This overlay shows m_point instead of a sphere cost and is offset further right, at 55,
		// than in setupPR.
		m_numPointObj = new NumObj(4, 16);
		m_numPointObj.load("Graphics/UI/anim/gacha.bytes");
		m_numPointObj.setNumTransXYZ(55, -18, 0);
		m_numPointObj.setNumSeq(31);
		m_numPointObj.setNum(m_data.m_point, true);
		m_numPointObj.setPlacement(NumObj.PLACEMENT.CENTER);
		m_numPointObj.setParentObj(this);
	}
	
	public void setupPair(GachaData data)
	{
		m_type = 0;
		m_data = data;
		
		// The same check as setupPR, but it always uses single-draw frames and the name suffix 1.
		// Without a paid cost it compares m_point with GACHA_POINT_PAIR. When affordable, this
		// method loads nothing and creates no overlays.
		if(m_data.m_sphere_pay != 0){
			if(m_data.m_sphere_pay > UserInfo.SPHERE_PAY){
				m_type = -1;
				load("Graphics/UI/anim/gacha.bytes");
				changeSeq2(29, 0);
				registOut();
				regist("有償スフィア購入1");
				return;
			}
		} else if(m_data.m_point > UserInfo.GACHA_POINT_PAIR){
			m_type = -1;
			load("Graphics/UI/anim/gacha.bytes");
			changeSeq2(28, 1);
			disable();
			return;
		}
	}

	// チュートリアル用セットアップ
	public void setupTutorial(GachaData data)
	{
		// No balance check here, so m_type stays 0 whatever the cost.
		m_type = 0;
		m_data = data;
	}
	
	//! ガチャデータ取得
	public GachaData getGachaData()
	{
		return(m_data);
	}
	
	//! タイプ設定
	public void setType(int type)
	{
		// Lets a caller override the value a setup method chose.
		m_type = type;
	}
	
	//! タイプ取得
	public int getType()
	{
		return(m_type);
	}
}
