/*
 * Shows the title screen's caution notice, built by setup either as six lines of text or as one
 * animation, and runs exec and draw over whichever parts exist. Each part has this object as
 * parent, so calcMatrix runs first in exec and the children follow this frame's transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleCautionObj : BaseObj
{
	protected SS5AnimeObj m_cautionObj;
	protected List<FontObj>	m_cautionFontList = new List<FontObj>();

	public TitleCautionObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		calcMatrix();

		if(m_cautionObj != null)
			m_cautionObj.exec();
		for(int i = 0; i < m_cautionFontList.Count; i++)
		{
			m_cautionFontList[i].exec();
		}		
	}

	public override void draw()
	{
		if(m_cautionObj != null)
			m_cautionObj.draw();
		for(int i = 0; i < m_cautionFontList.Count; i++)
		{
			m_cautionFontList[i].draw();
		}		
	}

	public override void exit()
	{
	}

	/// <summary>
	/// Type 0 builds text lines and type 1 the animation; any other value leaves only a cleared
	/// animation. The font list is not cleared, so a second call with type 0 appends six more
	/// lines.
	/// </summary>
	public void setup(int type = 0)
	{
		FontObj fontObj = null;
		m_cautionObj = null;
		if(type == 0)
		{
			string[] str = {"◆注意◆", 
							"このアプリは最後まで無料で遊ぶことができますが、", 
							"一部有料アイテムも買うことができます。",
							"◆未成年(20歳未満)の方へ◆",
							"有償スフィアを買うときは、必ずお父さんやお母さんの",
							"許可をもらうか、一緒に買うようにしてください。",
							};

			float[] py = {104f, 66f, 42f, -16f, -54f, -78f};
			for(int i = 0; i < 6; i++)
			{
				fontObj = new FontObj();
				fontObj.setTransXYZ(0, py[i], 0);
				fontObj.setSize(24);
				fontObj.setColor(0f, 0f, 0f, 1f);
				fontObj.text(str[i]);
				fontObj.setPlacement(FontObj.PLACE.CENTER);
				fontObj.setParentObj(this);
				m_cautionFontList.Add(fontObj);
			}
		}
		else if(type == 1)
		{
			m_cautionObj = new SS5AnimeObj();
			m_cautionObj.load("Graphics/UI/anim/title.bytes");
			m_cautionObj.changeSeq2(14, 0, false);
			m_cautionObj.setTransXYZ(0,-64,0);
			m_cautionObj.setParentObj(this);
		}
	}
}
