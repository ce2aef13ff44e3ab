/*
 * Several per-frame screen objects, each with an exec that advances a phase or state counter,
 * updates its own matrix and then passes alpha or color to its child animation or text objects
 * before running them, and a draw that draws those children. The skill banner and the stage title
 * run fixed frame-count timelines. The start signal only changes phase when its owner calls
 * phaseCount, phaseGo or phaseReady, and the owner polls checkEndCount, checkEndGo and
 * checkPenalty for the result. Treasures register with MapData, drift toward MapData.m_targetObj
 * while an inhale condition holds, and fade out after get. The two buttons follow one finger
 * through a three-state touch machine.
 */
using UnityEngine;

public class SkillAnnounceFontObj : FontObj
{
	/// <summary>
	/// Multiplies every letter's alpha and the shadow alpha in draw; the owning banner overwrites
	/// it through setAlpha every frame.
	/// </summary>
	protected float m_alpha = 1;

	public SkillAnnounceFontObj()
	{

	}
	
	public override void init()
	{

	}
	public override void exec()
	{
		calcMatrix();
	}
	public override void draw()
	{
		// Empty text returns before the rebuild check, so nothing is rebuilt or submitted.
		if(m_letterList.Count == 0)
		{
			return;
		}
		
		// rebuildText runs before m_letterList is read, so the quads below come from the current
		// layout.
		if(FontRebuildChecker.REBUILD_FLAG)
		{
			rebuildText();
		}
		
		Vector3[] vertex = new Vector3[4];
		Color col, col2;
		Matrix4x4 mat = m_mat;
		StMaterialInfo mtlInfo = ResourceBinder.getFontMaterialInfo();
		
		// Each letter becomes one quad whose corners are ordered (x0,y0), (x1,y0), (x0,y1),
		// (x1,y1). The uv array and the shadow copy use the same order.
		for(int idx = 0; idx < m_letterList.Count; idx++)
		{
			// CENTER shifts by half the string size, e.g. width 100 and height 24 gives an offset
			// of (-50, +12). RIGHT shifts left by the full width so the string ends at the origin.
			// Any other placement keeps the letter coordinates unchanged.
			if(m_placement == PLACE.CENTER)
			{
				float hW = m_stringWidth  / 2f;
				float hH = m_stringHeight / 2f;
				
				vertex[0] = new Vector3(m_letterList[idx].m_x0 - hW, m_letterList[idx].m_y0 + hH, 0.0f);
				vertex[1] = new Vector3(m_letterList[idx].m_x1 - hW, m_letterList[idx].m_y0 + hH, 0.0f);
				vertex[2] = new Vector3(m_letterList[idx].m_x0 - hW, m_letterList[idx].m_y1 + hH, 0.0f);
				vertex[3] = new Vector3(m_letterList[idx].m_x1 - hW, m_letterList[idx].m_y1 + hH, 0.0f);
			}
			else if(m_placement == PLACE.RIGHT)
			{
				float hW = m_stringWidth;
				
				vertex[0] = new Vector3(m_letterList[idx].m_x0 - hW, m_letterList[idx].m_y0, 0.0f);
				vertex[1] = new Vector3(m_letterList[idx].m_x1 - hW, m_letterList[idx].m_y0, 0.0f);
				vertex[2] = new Vector3(m_letterList[idx].m_x0 - hW, m_letterList[idx].m_y1, 0.0f);
				vertex[3] = new Vector3(m_letterList[idx].m_x1 - hW, m_letterList[idx].m_y1, 0.0f);
			}
			else
			{
				vertex[0] = new Vector3(m_letterList[idx].m_x0, m_letterList[idx].m_y0, 0.0f);
				vertex[1] = new Vector3(m_letterList[idx].m_x1, m_letterList[idx].m_y0, 0.0f);
				vertex[2] = new Vector3(m_letterList[idx].m_x0, m_letterList[idx].m_y1, 0.0f);
				vertex[3] = new Vector3(m_letterList[idx].m_x1, m_letterList[idx].m_y1, 0.0f);
			}
			
			vertex[0] = mat.MultiplyPoint(vertex[0]);
			vertex[1] = mat.MultiplyPoint(vertex[1]);
			vertex[2] = mat.MultiplyPoint(vertex[2]);
			vertex[3] = mat.MultiplyPoint(vertex[3]);
			
			Vector2[] uv = {
				new Vector2(m_letterList[idx].m_u0, m_letterList[idx].m_v0),
				new Vector2(m_letterList[idx].m_u1, m_letterList[idx].m_v0),
				new Vector2(m_letterList[idx].m_u0, m_letterList[idx].m_v1),
				new Vector2(m_letterList[idx].m_u1, m_letterList[idx].m_v1)
			};
			
			// Flipped letters swap the UVs of corners 0 and 3 while corners 1 and 2 keep theirs,
			// which mirrors the glyph across the diagonal through corners 1 and 2.
			if(m_letterList[idx].m_flip)
			{
				uv[0] = new Vector2(m_letterList[idx].m_u1, m_letterList[idx].m_v1);
				uv[1] = new Vector2(m_letterList[idx].m_u1, m_letterList[idx].m_v0);
				uv[2] = new Vector2(m_letterList[idx].m_u0, m_letterList[idx].m_v1);
				uv[3] = new Vector2(m_letterList[idx].m_u0, m_letterList[idx].m_v0);
			}
			
			// Letter alpha is scaled by m_alpha, e.g. a letter alpha of 1.0 with m_alpha 0.5 is
			// submitted as 0.5.
			col = new Color(m_letterList[idx].m_color.r, m_letterList[idx].m_color.g, m_letterList[idx].m_color.b, m_letterList[idx].m_color.a * m_alpha);
			
			// The shadow quad is submitted before the letter quad, offset by m_shadowOffset, with
			// the same UVs but the shadow color.
			if(m_shadow == SHADOW.EDGE)
			{
				Vector3[] v2 = {
					new Vector3(vertex[0].x + m_shadowOffset.x, vertex[0].y + m_shadowOffset.y, vertex[0].z),
					new Vector3(vertex[1].x + m_shadowOffset.x, vertex[1].y + m_shadowOffset.y, vertex[1].z),
					new Vector3(vertex[2].x + m_shadowOffset.x, vertex[2].y + m_shadowOffset.y, vertex[2].z),
					new Vector3(vertex[3].x + m_shadowOffset.x, vertex[3].y + m_shadowOffset.y, vertex[3].z)
				};
				
				col2 = new Color(m_shadowColor.r, m_shadowColor.g, m_shadowColor.b, m_shadowColor.a * m_alpha);
				
				StRenderer.m_drawManagerOrtho.addVertex(v2[0], uv[0], col2);
				StRenderer.m_drawManagerOrtho.addVertex(v2[1], uv[1], col2);
				StRenderer.m_drawManagerOrtho.addVertex(v2[2], uv[2], col2);
				StRenderer.m_drawManagerOrtho.addVertex(v2[3], uv[3], col2);
				StRenderer.m_drawManagerOrtho.addIndexAndMaterial2(mtlInfo, 4, m_indexTemp);
			}
			
			StRenderer.m_drawManagerOrtho.addVertex(vertex[0], uv[0], col);
			StRenderer.m_drawManagerOrtho.addVertex(vertex[1], uv[1], col);
			StRenderer.m_drawManagerOrtho.addVertex(vertex[2], uv[2], col);
			StRenderer.m_drawManagerOrtho.addVertex(vertex[3], uv[3], col);
			StRenderer.m_drawManagerOrtho.addIndexAndMaterial2(mtlInfo, 4, m_indexTemp);
		}
	}
	public override void exit()
	{
		
	}

	public void setAlpha(float a)
	{
		m_alpha = a;
	}
}

/// <summary>
/// A skill-name banner that slides in from the right, holds, then slides left while fading and
/// kills itself. It owns a text object and a background animation, both parented to it.
/// </summary>
public class SkillAnnounceObj : BaseObj
{
	/// <summary>
	/// 0 slides in, 1 holds, 2 slides out and fades; it only ever increments.
	/// </summary>
	protected int m_phase;
	protected int m_timer;
	/// <summary>
	/// Text width measured in setup; it sets both the start x and the phase 0 slide speed.
	/// </summary>
	protected float m_stringW;
	protected float m_alpha;
	protected SkillAnnounceFontObj m_skillNameObj;
	protected SS5AnimeObj m_baseObj;
	
	public SkillAnnounceObj()
	{}
	
	public override void init()
	{}
	public override void exec()
	{
		switch(m_phase)
		{
		case 0:
			// Starting at 568 + width and moving width/20 per frame reaches 568 in about 20
			// frames, e.g. width 200 moves 10 per frame. Alpha rises 0.05 per frame over the same
			// span and is clamped to 1 on arrival.
			m_trans.x -= m_stringW / 20f;
			m_alpha += 0.05f;
			if(m_trans.x <= 568f)
			{
				m_trans.x = 568f;
				m_alpha = 1.0f;
				m_phase++;
			}
			break;
		case 1:
			// Holds for 121 frames before fading out.
			m_timer++;
			if(m_timer > 120)
			{
				m_phase++;
			}
			break;
		case 2:
			// Alpha drops 0.15 per frame, so from 1.0 it reaches zero or below on the seventh
			// frame and the banner is killed.
			m_trans.x -= 12f;
			m_alpha -= 0.15f;
			if(m_alpha <= 0f)
			{
				m_alpha = 0f;
				kill();
			}
			break;
		default:
			break;
		}
		
		// The banner matrix is computed before the children run, since setup made this object
		// their parent.
		calcMatrix();
		
		if(m_baseObj != null)
		{
			m_baseObj.setColor(1,1,1,m_alpha);
			m_baseObj.exec();
		}
		if(m_skillNameObj != null)
		{
			m_skillNameObj.setAlpha(m_alpha);
			m_skillNameObj.exec();
		}
	}
	public override void draw()
	{
		if(m_baseObj != null)
		{
			m_baseObj.draw();
		}
		if(m_skillNameObj != null)
		{
			m_skillNameObj.draw();
		}
	}
	public override void exit()
	{
		
	}

	/// <summary>
	/// flag 0 gives red text and any other value gives black, both with a white edge shadow. Right
	/// placement puts the text's right end at the banner's x, so the start x of 568 + width places
	/// the text at 568..568+width and phase 0 ends with it at 568-width..568.
	/// </summary>
	public void setup(SkillData sdata, int flag = 1)
	{
		m_alpha = 0f;
		
		m_skillNameObj = new SkillAnnounceFontObj();
		m_skillNameObj.setTransXYZ(0f,0f,0f);
		m_skillNameObj.setSize(24);
		if(flag == 0)
		{
			m_skillNameObj.setColor(1f,0f,0f,1f);
		}
		else
		{	
			m_skillNameObj.setColor(0f,0f,0f,1f);
		}
		m_skillNameObj.text(sdata.m_name);
		m_skillNameObj.setPlacement(FontObj.PLACE.RIGHT);
		m_skillNameObj.setParentObj(this);
		m_skillNameObj.setShadow(FontObj.SHADOW.EDGE);
		m_skillNameObj.setShadowColor(1f,1f,1f,1f);
		m_skillNameObj.setAlpha(m_alpha);
		
		// Read after text() so the width reflects the assigned name.
		m_stringW = m_skillNameObj.getStrWidth();
		
		setTransTopXYZ(568f + m_stringW, -70f, 0f);
		
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_baseObj.changeSeq(41,false);
		// The background x depends on the text width, so a longer name moves it further left.
		m_baseObj.setTransXYZ(160f - m_stringW - 12f, -26f,0f);
		m_baseObj.setParentObj(this);
	}

}

public class RunStartObj : BaseObj
{
	/// <summary>
	/// m_phase starts as WAIT (0) and changes only through the phase* methods.
	/// </summary>
	protected enum PHASE
	{
		WAIT = 0,
		COUNT,
		GO,
		READY,

		MAX,
	}
	protected PHASE m_phase;
	protected SS5AnimeObj m_countObj;
	protected SS5AnimeObj m_goObj;
	/// <summary>
	/// Shown from setup until any phase* call clears it.
	/// </summary>
	protected SS5AnimeObj m_exObj;

	public RunStartObj(){}

	public override void init(){}
	public override void exec()
	{
		switch(m_phase)
		{
		case PHASE.WAIT:
			break;
		// Each time a count step's animation ends, the sub-sequence steps 2 to 1 to 0 with a
		// sound. At step 0 nothing changes further, and checkEndCount reports the end.
		case PHASE.COUNT:
			//0(GO)になる前に終わったら飛ばされて見えないので
			if(m_countObj.checkAnimEnd())
			{
				if(m_countObj.getSeq2Num() == 2)
				{
					m_countObj.changeSeq2(0,1,false);
					StSound.playSe(35);
				}
				else if(m_countObj.getSeq2Num() == 1)
				{
					m_countObj.changeSeq2(0,0,false);
					StSound.playSe(35);
				}
				else
				{}
			}
			break;
		// The object kills itself once the GO animation finishes.
		case PHASE.GO:
			//GOになった瞬間に飛ばされて見えないが、
			//それを許容するぐらい短いので1fは見えてないということで問題ナシ
			if(m_goObj == null)
			{
				kill();
			}
			
			if(m_goObj.checkAnimEnd())
			{
				kill();
			}
			break;
		case PHASE.READY:
			break;
		}
		
		// Children run in every phase, including WAIT, as long as they exist.
		if(m_countObj != null)
		{
			m_countObj.exec();
		}
		if(m_goObj != null)
		{
			m_goObj.exec();
		}
		if(m_exObj != null)
		{
			m_exObj.exec();
		}
	}

	public override void draw()
	{
		if(m_countObj != null)
		{
			m_countObj.draw();
		}
		if(m_goObj != null)
		{
			m_goObj.draw();
		}
		if(m_exObj != null)
		{
			m_exObj.draw();
		}
	}
	public override void exit(){}

	/// <summary>
	/// Only creates the pre-count display; counting starts with phaseCount.
	/// </summary>
	public void setup()
	{
		m_exObj = new SS5AnimeObj();
		m_exObj.load("Graphics/UI_Run/anim/RunSignal.bytes");
		m_exObj.changeSeq(2,false);
		m_exObj.setUVSqueezeFlag(true,1f);
		m_exObj.setTransXYZ(0f,-160f,0f);
	}

	/// <summary>
	/// Starts the count at sub-sequence 2 of sequence 0 with a sound. Together with the two steps
	/// in exec this plays three sounds in total.
	/// </summary>
	public void phaseCount()
	{
		m_countObj = null;
		m_goObj = null;

		m_countObj = new SS5AnimeObj();
		m_countObj.load("Graphics/UI_Run/anim/RunSignal.bytes");
		m_countObj.changeSeq2(0,2,false);
		m_countObj.setTransXYZ(0f,0f,0f);
		m_countObj.setTick(GameGlobal.m_tickAnimeRunGame);

		m_exObj = null;
		
		m_phase = PHASE.COUNT;

		StSound.playSe(35);
	}
	/// <summary>
	/// True when no count object exists (before phaseCount or after phaseGo cleared it) or when
	/// step 0's animation has finished.
	/// </summary>
	public bool checkEndCount()
	{
		if(m_countObj == null)
		{
			return true;
		}
		
		if(m_countObj.getSeq2Num() == 0)
		{
			return m_countObj.checkAnimEnd();
		}
		else
		{
			return false;
		}
	}

	public void phaseGo()
	{
		m_countObj = null;
		m_goObj = null;
		
		m_goObj = new SS5AnimeObj();
		m_goObj.load("Graphics/UI_Run/anim/RunSignal.bytes");
		m_goObj.changeSeq(1,false);
		m_goObj.setTransXYZ(0f,0f,0f);
		m_goObj.setTick(GameGlobal.m_tickAnimeRunGame);
		
		m_exObj = null;
		
		m_phase = PHASE.GO;
		
		StSound.playSe(36);
	}
	public bool checkEndGo()
	{
		if(m_goObj == null)
		{
			return true;
		}
		
		return m_goObj.checkAnimEnd();
	}
	/// <summary>
	/// True only in COUNT once the counter has reached step 0, including while step 0 is still
	/// playing.
	/// </summary>
	public bool checkPenalty()
	{
		if(m_phase != PHASE.COUNT)
		{
			return false;
		}
		
		if(m_countObj == null)
		{
			return false;
		}
		
		if(m_countObj.getSeq2Num() == 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Replaces the count object with sequence 4 of another file. exec has no READY logic, so this
	/// display stays until another phase call.
	/// </summary>
	public void phaseReady()
	{
		m_countObj = new SS5AnimeObj();
		m_countObj.load("Graphics/UI_Run/anim/RunSignal2.bytes");
		m_countObj.changeSeq(4,false);
		m_countObj.setTransXYZ(0f,0f,0f);
		m_countObj.setTick(GameGlobal.m_tickAnimeRunGame);

		m_exObj = null;
		m_goObj = null;		
		
		m_phase = PHASE.READY;
		
		StSound.playSe(35);
	}

}

public class RunStageTitleObj : BaseObj
{
	protected int m_phase;
	protected int m_timer;
	/// <summary>
	/// Filter alpha; it is drawn at half its value, so the darkest the backdrop gets is 0.5.
	/// </summary>
	protected float m_alphaF;
	protected float m_alpha;
	protected TexObj m_filterObj;
	protected SS5AnimeObj m_titleObj;

	public RunStageTitleObj(){}

	public override void init(){}
	public override void exec()
	{
		switch(m_phase)
		{
		case 0:
			// The filter rises 0.1 per frame (about 10 frames) while the title rises 0.01 per
			// frame, taking about 100 frames to reach 1.
			if(m_alphaF < 1f)
			{
				m_alphaF += 0.1f;
			}
			
			m_alpha += 0.01f;

			if(m_alpha >= 1f)
			{
				m_alpha = 1f;
				m_phase++;
			}
			break;
		case 1:
			// Holds the full title for 61 frames.
			m_timer++;
			if(m_timer > 60)
			{
				m_timer = 0;
				m_phase++;
			}
			break;
		case 2:
			// The title fades over 50 frames, then phase 3 removes the filter in about 10 frames.
			// Phase 4 is terminal and the object is never killed, so the owner must poll
			// checkFinish.
			m_alpha -= 0.02f;
			if(m_alpha <= 0f)
			{
				m_alpha = 0f;
				m_phase++;
			}
			break;
		case 3:
			m_alphaF -= 0.1f;
			if(m_alphaF <= 0f)
			{
				m_alphaF = 0f;
				m_phase++;
			}
			break;
		case 4:
			break;
		default:
			break;
		}

		if(m_filterObj != null)
		{
			m_filterObj.setColor(0f,0f,0f,m_alphaF * 0.5f);
			m_filterObj.exec();
		}
		
		if(m_titleObj != null)
		{
			m_titleObj.setColor(1f,1f,1f,m_alpha);
			m_titleObj.exec();
		}
	}
	public override void draw()
	{
		if(m_filterObj != null)
		{
			m_filterObj.draw();
		}
		
		if(m_titleObj != null)
		{
			m_titleObj.draw();
		}
	}
	public override void exit()
	{
		
	}

	public void setup(int areaID, int sml)
	{
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1,1);
		// A 1x1 white texture scaled to 1136x900, centered and tinted black, forms the backdrop.
		m_filterObj.setScaleXYZ(1136f,900f,0f);
		m_filterObj.setColor(0f,0f,0f,0f);
		m_filterObj.setCentering(true);
		
		m_titleObj = new SS5AnimeObj();
		m_titleObj.load(PATH_ANIM.STAGE_TITLE(areaID));
		// sml picks the sub-sequence of sequence 0 in the area's title animation.
		m_titleObj.changeSeq2(0,sml,false);
		m_titleObj.setTransXYZ(0f,96f, 0f);
		m_titleObj.setColor(1f,1f,1f,m_alpha);
	}
	public bool checkFinish()
	{
		if(m_phase == 4)
		{
			return true;
		}
		
		return false;
	}
	/// <summary>
	/// Releases the title's animation and its first texture, along with their resource groups, by
	/// path.
	/// </summary>
	public void deleteResource()
	{
		if(m_titleObj != null)
		{
			ResourceBinder.destroySsa5(m_titleObj.getAnimPath());
			ResourceBinder.destroySsa5ResGroup(m_titleObj.getAnimPath());

			ResourceBinder.destroyTexture(m_titleObj.getTextureInfo(0).m_texPath);
			ResourceBinder.destroyTextureResGroup(m_titleObj.getTextureInfo(0).m_texPath);
		}
	}
}

/// <summary>
/// Loads the treasure animation once with tick 0. Its draw is empty, so it never draws itself;
/// treasures reuse its player through getAnimePlayer.
/// </summary>
public class RunTreasureMasterObj : SS5AnimeObj
{
	public RunTreasureMasterObj()
	{}

	public override void init(){}
	public override void exec()
	{
		base.exec();
	}
	public override void draw(){}
	public override void exit(){}

	public void setup()
	{
		load("Graphics/UI_Run/anim/RunItem.bytes");
		changeSeq(1,false);
		setTick(0f);
	}
	public SS5AnimePlayer getAnimePlayer()
	{
		return m_ssaPlayer;
	}
}

public class RunTreasureObj : SS5AnimeObj
{
	/// <summary>
	/// Holds the previous frame's checkDraw result, so pulling only runs for treasures near the
	/// screen.
	/// </summary>
	protected bool m_drawFlag;
	protected StRectF m_rectHit;
	protected int m_dropTableIdx;
	protected int m_phase;
	/// <summary>
	/// 0 checks the inhale condition each frame; 1 keeps pulling and never returns to 0.
	/// </summary>
	protected int m_phaseInhale;
	protected int m_timer;
	protected SS5AnimeObj m_boxObj;
	protected SS5AnimeObj m_effectObj;

	public RunTreasureObj(){}

	public override void init(){}
	public override void exec()
	{
		if(m_drawFlag && m_phase == 0)
		{
			switch(m_phaseInhale)
			{
			case 0:
				if(checkInhale())
				{
					m_phaseInhale++;
				}
				break;
			case 1:
				//距離ベクトル
				Vector2 v = new Vector2(MapData.m_targetObj.getTrans().x - m_trans.x, MapData.m_targetObj.getTrans().y + 64f - m_trans.y);
				//対象と正規化
				if(v.x != 0f || v.y != 0f)
				{
					v.Normalize();
				}
				//基本設定値と吸引力から吸い込み速度を決定、最低値保障
				float spd = MapData.m_targetObj.getSpeedNow() * 1.3f;
				if(spd <= 8.0f)
				{
					spd = 8.0f;
				}
				//吸い込まれさせる
				m_trans.x += v.x * spd;
				m_trans.y += v.y * spd;
				//当たり範囲も更新
				m_rectHit.m_left   = m_trans.x - 40f;
				m_rectHit.m_top    = m_trans.y + 40f;
				m_rectHit.m_right  = m_trans.x + 40f;
				m_rectHit.m_bottom = m_trans.y - 40f;
				break;
			}
		}

		switch(m_phase)
		{
		case 0://待機
			break;
		case 1://取得エフェクト
			// After get, the effect shows for 41 frames, then alpha drops 0.1 per frame until the
			// object is killed.
			m_timer++;
			if(m_timer > 40)
			{
				m_phase++;
			}
			break;
		case 2:
			m_color.a -= 0.1f;
			if(m_color.a <= 0f)
			{
				kill();
			}
			break;
		default:
			break;
		}
		
		calcMatrix();
		
		// Computed after the matrix, then used by the next frame's pull and by draw.
		m_drawFlag = checkDraw();
		
		if(m_boxObj != null)
		{
			m_boxObj.setColor(m_color);
			m_boxObj.exec();
		}
		if(m_effectObj != null)
		{
			m_effectObj.setColor(m_color);
			m_effectObj.exec();
		}
	}
	public override void draw()
	{
		if(!m_drawFlag)
		{
			return;
		}
		
		// Before get, the shared player is drawn through base.draw; afterwards only the box and
		// effect children are drawn.
		switch(m_phase)
		{
		case 0:
			base.draw();
			break;
		default:
			if(m_boxObj != null)
			{
				m_boxObj.draw();
			}
			if(m_effectObj != null)
			{
				m_effectObj.draw();
			}
			break;
		}
	}
	public override void exit()
	{
		registOut();
	}

	public void regist()
	{
		MapData.treasureAdd(this);
	}
	public void registOut()
	{
		MapData.treasureRemove(this);
	}

	/// <summary>
	/// Reuses the given player instead of loading an animation. The hit rect is built from the
	/// current m_trans, so the position must be set before this call.
	/// </summary>
	public void setup(SS5AnimePlayer player)
	{
		m_ssaPlayer = player;

		m_rectHit = new StRectF(
			m_trans.x - 40f,
			m_trans.y + 40f,
			m_trans.x + 40f,
			m_trans.y - 40f
		);
	}

	public StRectF getRect()
	{
		return m_rectHit;
	}
	/// <summary>
	/// Visible when the offset from the camera lies within the display bounds widened by 512
	/// horizontally and 256 vertically.
	/// </summary>
	public bool checkDraw()
	{
		float tmp_l, tmp_r, tmp_b, tmp_t;
		float ofsX = m_trans.x - CameraManager.m_traseCamera.transform.position.x;
		float ofsY = m_trans.y - CameraManager.m_traseCamera.transform.position.y;

		tmp_l = DisplayPos.LEFT - 512f;
		tmp_r = DisplayPos.RIGHT + 512f;
		tmp_b = DisplayPos.BOTTOM - 256f;
		tmp_t = DisplayPos.TOP + 256f;

		if(ofsX < tmp_l)
		{
			return false;
		}
		if(tmp_r < ofsX)
		{
			return false;
		}
		if(ofsY < tmp_b)
		{
			return false;
		}
		if(tmp_t < ofsY)
		{
			return false;
		}
		
		return true;
	}
	/// <summary>
	/// Any one of the three checks is enough to start the pull.
	/// </summary>
	public bool checkInhale()
	{
		//再送系ならチェック無しで吸引
		if(MapData.m_cleanerFlag == 1)
		{
			return true;
		}

		if(MapData.m_targetObj.useCheckAbility(201401))
		{
			return true;
		}

		if(MapData.m_targetObj.useCheckItemP(50000801, 0))
		{
			return true;
		}

		return false;
	}
	public void get(PorterBaseObj obj = null)
	{
		// Only phase 0 has an effect, so repeated calls after pickup do nothing. The count at
		// m_dropTableIdx rises by one and registOut stops further hits.
		switch(m_phase)
		{
		case 0:
			GameGlobal.m_treasureCount[m_dropTableIdx] += 1;
			m_phase++;
			
			createEffect();
			registOut();
			
			if(MapData.m_cleanerFlag != 1)
			{
				if(MapData.m_targetObj.useCheckAbility(201401)
				|| (obj != null && obj.useCheckItemP(50000801, -1)))
				{
				}
			}
			
			StSound.playSe(20);
			break;
		default:
			break;
		}
	}
	public void setDropTableIdx(int idx)
	{
		// Indices of 10 or more are ignored, leaving the previous value (0 unless set).
		if(idx >= 10)
		{
			return;
		}
		
		m_dropTableIdx = idx;
	}
	/// <summary>
	/// The box replays this treasure's own file and sequence at sub-sequence 1, and the effect is
	/// sequence 3 of the item animation. Both are parented to this object.
	/// </summary>
	public void createEffect()
	{
		m_boxObj = new SS5AnimeObj();
		m_boxObj.load(getAnimPath());
		m_boxObj.changeSeq2(getSeqNum(),1,false);
		m_boxObj.setCameraTrase(false);
		m_boxObj.setParentObj(this);
		m_boxObj.calcMatrix();
		
		m_effectObj = new SS5AnimeObj();
		m_effectObj.load("Graphics/UI_Run/anim/RunItem.bytes");
		m_effectObj.changeSeq(3,false);
		m_effectObj.setCameraTrase(false);
		m_effectObj.setParentObj(this);
		m_effectObj.calcMatrix();
	}
}

public class RunPauseButtonObj : ButtonSsaObj
{
	protected int m_state;
	protected int m_triggerID;

	public RunPauseButtonObj()
	{
		m_seID = 23;	
	}

	public override void init()
	{
	
	}
	/// <summary>
	/// While inactive, the button is dimmed to 0.7 grey and animated but ignores touch; m_state is
	/// left as it was.
	/// </summary>
	public override void exec()
	{
		if(!isActive())
		{
			calcMatrix();
			if(m_ssaObj != null)
			{
				m_ssaObj.setColor(0.7f,0.7f,0.7f,1f);
				m_ssaObj.exec();
			}
			return;
		}
		else
		{
			if(m_ssaObj != null)
			{
				m_ssaObj.setColor(1f,1f,1f,1f);
			}
		}
		// Cleared every active frame, so a press reads true for a single frame only.
		m_pressFlag = false;
		
		//画面上の現在位置を基準にタッチ判定
		Vector2 pos = new Vector2((m_ssaObj.getMatrix()).m03, (m_ssaObj.getMatrix()).m13);
		if(CameraManager.m_traseCamera != null)
		{
			pos.x = pos.x - CameraManager.m_traseCamera.transform.position.x;
			pos.y = pos.y - CameraManager.m_traseCamera.transform.position.y;
		}
		
		// State 0 waits for a finger to touch down inside the rect. In state 1, releasing inside
		// the rect sets the press, and any other release or leaving the rect goes to state 2.
		// State 2 waits until that finger lifts, then returns to 0.
		switch(m_state)
		{
		case 0://タッチ待ち
			for(int i = 0; i < StTouch.FINGER_MAX; i++)
			{
				if(StTouch.touchRectTrigger(i, pos.x,pos.y,m_width,m_height))
				{
					m_triggerID = i;
					m_state++;
					break;
				}
			}
			break;
		case 1://押し続け
			if(StTouch.touchRectHold(m_triggerID,pos.x,pos.y,m_width,m_height))
			{
				
			}
			else if(StTouch.touchRectTriggerRelease(m_triggerID,pos.x,pos.y,m_width,m_height))
			{
				m_pressFlag = true;
				m_state = 0;
			}
			else
			{
				m_state++;
			}
			break;
		case 2://押しっぱなし以外のやつを待つ
			if(StTouch.getHold(m_triggerID) == false)
			{
				m_state = 0;
			}
			break;
		default:
			break;
		}
		
		// Shrinks to 0.9 only while held.
		switch(m_state)
		{
		case 1:
			m_scale.x = 0.9f;
			m_scale.y = 0.9f;
			break;
		default:
			m_scale.x = 1f;
			m_scale.y = 1f;
			break;
		}
		
		calcMatrix();
		if(m_ssaObj != null)
		{
			m_ssaObj.exec();
		}
	}
	public override void draw()
	{
		if(m_ssaObj != null)
		{
			m_ssaObj.draw();
		}
	}
	
	public override void exit()
	{
		base.exit();
	}
}

public class RunJumpButtonObj : ButtonSsaObj
{
	protected int m_state;
	protected int m_triggerID;
	protected SS5AnimeObj m_baseObj;
	protected PorterBaseObj m_runnerObj;

	public RunJumpButtonObj()
	{
		m_seID = -1;
	}

	public override void init()
	{
	
	}
	/// <summary>
	/// Unlike the pause button, an inactive jump button skips its matrix and animation update
	/// entirely.
	/// </summary>
	public override void exec()
	{
		if(!isActive())
		{
			return;
		}

		m_pressFlag = false;
		
		//画面上の現在位置を基準にタッチ判定
		Vector2 pos = new Vector2((m_ssaObj.getMatrix()).m03, (m_ssaObj.getMatrix()).m13);
		if(CameraManager.m_traseCamera != null)
		{
			pos.x = pos.x - CameraManager.m_traseCamera.transform.position.x;
			pos.y = pos.y - CameraManager.m_traseCamera.transform.position.y;
		}
		
		switch(m_state)
		{
		case 0://タッチ待ち
			//ポーザによるジャンプキャンセルの為、押し続けになったチェックに変更
			//押し続けを押したと判定して
			//押し続けの動作そのものは自分で
			for(int i = 0; i < StTouch.FINGER_MAX; i++)
			{
				// A press is reported on the touch-down frame and on every frame the finger stays
				// inside the rect, so m_pressFlag acts as a hold signal. Release in state 1
				// reports nothing.
				if(StTouch.touchRectTrigger(i, pos.x,pos.y,m_width,m_height))
				{
					m_triggerID = i;
					m_pressFlag = true;
					m_state++;
					break;
				}
			}
		
			break;
		case 1://押し続け
			if(StTouch.touchRectHold(m_triggerID,pos.x,pos.y,m_width,m_height))
			{
				m_pressFlag = true;
			}
			else if(StTouch.touchRectTriggerRelease(m_triggerID,pos.x,pos.y,m_width,m_height))
			{
				m_state = 0;
			}
			else
			{
				m_state++;
			}
			break;
		case 2://押しっぱなし以外のやつを待つ
			if(StTouch.getHold(m_triggerID) == false)
			{
				m_state = 0;
			}
			break;
		default:
			break;
		}
		
		switch(m_state)
		{
		case 1:
			m_scale.x = 0.9f;
			m_scale.y = 0.9f;
			break;
		default:
			m_scale.x = 1f;
			m_scale.y = 1f;
			break;
		}
		
		calcMatrix();
		if(m_ssaObj != null)
		{
			m_ssaObj.exec();
		}
	}
	public override void draw()
	{
		if(m_ssaObj != null)
		{
			m_ssaObj.draw();
		}
	}
	
	public override void exit()
	{
		base.exit();
	}
	
	/// <summary>
	/// Keeps the runner reference and loads sequence 22 of the UI animation at 180x180.
	/// </summary>
	public void setup(PorterBaseObj runnerObj)
	{
		m_runnerObj = runnerObj;
		
		load("Graphics/UI_Run/anim/RunUIanim.bytes");
		changeSeq(22);

		setSize(180,180);
	}
}
