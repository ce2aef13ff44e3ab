/*
 * Shows up to two type badges, each an icon animation with a left-aligned label, chosen from type
 * codes 1 to 13. setup must run before exec or draw, because it allocates the arrays those methods
 * check. A code outside 1 to 13, or a zero second type, leaves that slot null, so nothing is drawn
 * for it.
 */
using UnityEngine;

public class DetailCharaTypeObj : BaseObj
{
	protected SS5AnimeObj[] m_typeIconObj;
	protected FontObj[] m_typeFontObj;
	
	public override void init()
	{
	}
	public override void exec()
	{
		calcMatrix();
		// Each slot is checked on its own because setup can leave either one empty.
		if(m_typeIconObj[0] != null)
		{
			m_typeIconObj[0].exec();
		}
		if(m_typeIconObj[1] != null)
		{
			m_typeIconObj[1].exec();
		}
		if(m_typeFontObj[0] != null)
		{
			m_typeFontObj[0].exec();
		}
		if(m_typeFontObj[1] != null)
		{
			m_typeFontObj[1].exec();
		}
	}
	public override void draw()
	{
		if(m_typeIconObj[0] != null)
		{
			m_typeIconObj[0].draw();
		}
		if(m_typeIconObj[1] != null)
		{
			m_typeIconObj[1].draw();
		}
		if(m_typeFontObj[0] != null)
		{
			m_typeFontObj[0].draw();
		}
		if(m_typeFontObj[1] != null)
		{
			m_typeFontObj[1].draw();
		}
	}
	public override void exit()
	{
	}
	public void setup(int type1, int type2)
	{
		m_typeIconObj = new SS5AnimeObj[2];
		m_typeIconObj[0] = null;
		m_typeIconObj[1] = null;
		m_typeFontObj = new FontObj[2];
		m_typeFontObj[0] = null;
		m_typeFontObj[1] = null;
		
		string t1 = null;
		string t2 = null;
		
		// An unknown type1 leaves t1 null, which skips building the first badge.
		switch(type1)
		{
		case 1: t1 = "強化"; break;
		case 2: t1 = "駆動"; break;
		case 3: t1 = "人間"; break;
		case 4: t1 = "人力"; break;
		case 5: t1 = "悪魔"; break;
		case 6: t1 = "天使"; break;
		case 7: t1 = "機械"; break;
		case 8: t1 = "動物"; break;
		case 9: t1 = "幻獣"; break;
		case 10: t1 = "飛行"; break;
		case 11: t1 = "神様"; break;
		case 12: t1 = "妖怪"; break;
		case 13: t1 = "物体"; break;
		default: break;
		}
		// A type2 of zero skips the lookup, and the default case also leaves t2 null.
		if (type2 != 0) {
			switch(type2){
			case 1: t2 = "強化"; break;
			case 2: t2 = "駆動"; break;
			case 3: t2 = "人間"; break;
			case 4: t2 = "人力"; break;
			case 5: t2 = "悪魔"; break;
			case 6: t2 = "天使"; break;
			case 7: t2 = "機械"; break;
			case 8: t2 = "動物"; break;
			case 9: t2 = "幻獣"; break;
			case 10: t2 = "飛行"; break;
			case 11: t2 = "神様"; break;
			case 12: t2 = "妖怪"; break;
			case 13: t2 = "物体"; break;
			default: break;
			}
		}
		
		if(t1 != null)
		{
			m_typeIconObj[0] = new SS5AnimeObj();
			m_typeIconObj[0].load("Graphics/UI/anim/icon_type.bytes");
			// Animation sequences are zero-based, so code 5 plays sequence 4.
			m_typeIconObj[0].changeSeq(type1-1, false);
			// The first icon sits at x 14 with its label at 36, and the second badge uses 104 and
			// 126, a 90-unit shift.
			m_typeIconObj[0].setTransXYZ(14, 0, 0);
			m_typeIconObj[0].setParentObj(this);
			
			m_typeFontObj[0] = new FontObj();
			m_typeFontObj[0].setTransXYZ(36, 0, 0);
			m_typeFontObj[0].setSize (22);
			m_typeFontObj[0].setColor (1, 1, 1, 1);
			m_typeFontObj[0].text (t1);
			m_typeFontObj[0].setPlacement (FontObj.PLACE.LEFT);
			m_typeFontObj[0].setParentObj(this);
		}
		if(t2 != null)
		{
			// The second badge is built independently, so it still appears at x 104 when type1 was
			// unrecognized.
			m_typeIconObj[1] = new SS5AnimeObj();
			m_typeIconObj[1].load("Graphics/UI/anim/icon_type.bytes");
			m_typeIconObj[1].changeSeq(type2-1, false);
			m_typeIconObj[1].setTransXYZ(104, 0, 0);
			m_typeIconObj[1].setParentObj(this);
			
			m_typeFontObj[1] = new FontObj();
			m_typeFontObj[1].setTransXYZ(126, 0, 0);
			m_typeFontObj[1].setSize (22);
			m_typeFontObj[1].setColor (1, 1, 1, 1);
			m_typeFontObj[1].text (t2);
			m_typeFontObj[1].setPlacement (FontObj.PLACE.LEFT);
			m_typeFontObj[1].setParentObj(this);
		}


	}
}
