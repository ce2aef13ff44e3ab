/*
 * Builds a row of ability icons for one rider and reports touches on them. setup creates one icon
 * and one lock animation per ability. It then brightens the first active-count icons and removes
 * the locks from the first release-count slots. exec updates this object's matrix before its
 * children, and checkTouchAbility stores a touch description that getTouchAbilityStr returns.
 */
using UnityEngine;

public class DetailAbilityObj : BaseObj
{
	protected int m_iconCount;
	protected int m_releaseCount;
	protected int m_activeCount;
	
	protected BoxDataRider m_riderBoxData;
	protected RiderData m_riderData;
	
	protected string m_touchStr;
	
	protected AbilityIconObj[] m_iconObj;
	protected SS5AnimeObj[] m_lockObj;
	
	public override void init()
	{
	}
	public override void exec()
	{
		calcMatrix();
		
		for(int i = 0; i < m_iconCount; i++)
		{
			m_iconObj[i].exec();
		}
		
		for(int i = 0; i < m_iconCount; i++)
		{
			if(m_lockObj[i] != null)
			{
				m_lockObj[i].exec();
			}
		}
	}
	public override void draw()
	{
		for(int i =0; i < m_iconCount; i++)
		{
			m_iconObj[i].draw();
		}
	}
	public override void exit()
	{
	}
	public void drawIcon()
	{
		for(int i =0; i < m_iconCount; i++)
		{
			m_iconObj[i].draw();
		}
		
		for(int i =0; i < m_iconCount; i++)
		{
			if(m_lockObj[i] != null)
			{
				m_lockObj[i].draw ();
			}
		}
	}
	public void setup(BoxDataRider rider)
	{
		m_riderBoxData = rider;
		m_riderData = DatabaseManager.getRider (m_riderBoxData.m_id);
		
		SkillData skillData = null;
		// rarity keeps the previous ability's value when a skill lookup returns null, and starts
		// at 1.
		int rarity = 1;
		
		m_iconCount = m_riderData.m_abilityCount;
		m_releaseCount = m_riderBoxData.getAbilityRelease();
		m_activeCount = m_riderBoxData.getAbilityActive();
		
		m_iconObj = new AbilityIconObj[m_iconCount];
		
		m_lockObj = new SS5AnimeObj[m_iconCount];
		
		for(int i = 0; i < m_iconCount; i++)
		{
			skillData = DatabaseManager.getSkillData (m_riderData.m_ability[i]);
			if(skillData != null)
			{
				rarity = skillData.m_rarity;
			}
			
			m_iconObj[i] = new AbilityIconObj();
			m_iconObj[i].setup (m_riderData.m_ability[i], rarity);
			// Slots are 78 units apart, so for i = 2 the icon sits at x 156 and its lock at x 180,
			// y -22.
			m_iconObj[i].setTransX (i*78);
			// Every icon starts dimmed, and the active loop below restores full color.
			m_iconObj[i].setColor (0.3f, 0.3f, 0.3f, 1.0f);
			m_iconObj[i].setParentObj (this);
			
			m_lockObj[i] = null;
			m_lockObj[i] = new SS5AnimeObj();
			m_lockObj[i].load ("Graphics/UI/anim/detail.bytes");
			m_lockObj[i].changeSeq (29, false);
			m_lockObj[i].setTransXYZ (i*78+24, -22, 0);			
			m_lockObj[i].setParentObj (this);
		}
		for(int i = 0; i < m_activeCount; i++)
		{
			if(i >= m_iconCount)
			{
				break;
			}
			m_iconObj[i].setColor (1.0f, 1.0f, 1.0f, 1.0f);
		}
		for(int i = 0; i < m_releaseCount; i++)
		{
			if(i >= m_iconCount)
			{
				break;
			}
			// A null lock slot marks that ability as released, and exec and drawIcon skip null
			// entries.
			m_lockObj[i] = null;
		}
	}
	public bool checkTouchAbility()
	{
		Vector2 pos;
		for(int i = 0; i < m_iconCount; i++)
		{
			pos = new Vector2(m_iconObj[i].getMatrix().m03, m_iconObj[i].getMatrix().m13);
			// The hit area is a 64-unit square at the icon's matrix translation, scaled by this
			// object's scale.
			if(StTouch.touchRectHold(0, pos.x, pos.y, 64*m_scale.x, 64*m_scale.y))
			{
				// Format is ability id, slot, hold x, hold y, for example "12,1,340,200"; only the
				// first matching icon is reported.
				m_touchStr = m_riderData.m_ability[i].ToString()+","+i.ToString()+","+((int)(StTouch.getHoldPos(-1).x)).ToString()+","+((int)(StTouch.getHoldPos(-1).y)).ToString();
				return true;
			}
		}
		return false;
	}
	public string getTouchAbilityStr()
	{
		return m_touchStr;
	}

	public bool checkReleaseAll(){
		// True only when every slot is both released and active.
		if (m_iconCount == m_releaseCount && m_iconCount == m_activeCount){
			return true;
		}
		return false;
	}
}
