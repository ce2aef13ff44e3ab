/*
 * Shows a download progress window: setup builds the frame, a gauge, a loading animation and text,
 * and the owner feeds counts through setMaxDL, setNowDL and addNowDL and a fraction through
 * setProgress. exec compares the counts with the last values shown and rewrites the count text
 * only when one changed. That text is used without a null check, so setup must run before the
 * first exec.
 */
using UnityEngine;

public class DownloadWindowObj : BaseObj
{
	private int m_dlNow;
	private int m_dlMax;
	/// <summary>
	/// Last counts written to the text; both start at 0 like the live counts, so the setup text
	/// "0/10" stays until a count changes, e.g. setMaxDL(25) then addNowDL() shows 1/25.
	/// </summary>
	private int m_keepNow;
	private int m_keepMax;

	private SS5AnimeObj m_windowObj;
	private SS5AnimeObj m_gaugeBaseObj;
	private SS5AnimeObj m_gaugeObj;
	private SS5AnimeObj m_loadObj;
	private FontObj m_dlFontObj;
	private FontObj m_countFontObj;
	private FontObj m_exFontObj;

	public DownloadWindowObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		calcMatrix();

		if(m_keepNow != m_dlNow || m_keepMax != m_dlMax)
		{
			m_keepNow = m_dlNow;
			m_keepMax = m_dlMax;
			m_countFontObj.text(m_keepNow.ToString() + "/" + m_keepMax.ToString ());
		}

		if(m_windowObj != null)
			m_windowObj.exec();
		if(m_gaugeBaseObj != null)
			m_gaugeBaseObj.exec();
		if(m_gaugeObj != null)
			m_gaugeObj.exec();
		if(m_loadObj != null)
			m_loadObj.exec();
		if(m_dlFontObj != null)
			m_dlFontObj.exec();
		if(m_countFontObj != null)
			m_countFontObj.exec();
		if(m_exFontObj != null)
			m_exFontObj.exec();
	}

	public override void draw()
	{
		if(m_windowObj != null)
			m_windowObj.draw();
		if(m_gaugeBaseObj != null)
			m_gaugeBaseObj.draw();
		if(m_gaugeObj != null)
			m_gaugeObj.draw();
		if(m_loadObj != null)
			m_loadObj.draw();
		if(m_dlFontObj != null)
			m_dlFontObj.draw();
		if(m_countFontObj != null)
			m_countFontObj.draw();
		if(m_exFontObj != null)
			m_exFontObj.draw();
	}

	public override void exit()
	{
	}

	public void setup()
	{
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/download.bytes");
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);
		
		m_gaugeBaseObj = new SS5AnimeObj();
		m_gaugeBaseObj.load("Graphics/UI/anim/download.bytes");
		m_gaugeBaseObj.changeSeq2(1, 1, false);
		m_gaugeBaseObj.setUVSqueezeFlag(true, 1f);
		m_gaugeBaseObj.setParentObj(this);
		
		// An SS5GaugeObj held in the base-type field; it starts at zero width at x −287, half of
		// the 574 that setProgress uses as full width.
		m_gaugeObj = new SS5GaugeObj();
		m_gaugeObj.load("Graphics/UI/anim/download.bytes");
		m_gaugeObj.changeSeq2(1, 0, false);
		m_gaugeObj.setTransXYZ(-287f, 0f, 0f);
		m_gaugeObj.setParentObj(this);
		m_gaugeObj.setScaleX(0f);
		
		m_loadObj = new SS5AnimeObj();
		m_loadObj.load("Graphics/UI/anim/download.bytes");
		m_loadObj.changeSeq(4, false);
		m_loadObj.setTransXYZ(192f, 72f, 1f);
		m_loadObj.setParentObj(this);

		m_dlFontObj = new FontObj();
		m_dlFontObj.setTransXYZ(0f, 64f, 0f);
		m_dlFontObj.setSize(32);
		m_dlFontObj.setColor(1f, 1f, 1f, 1f);
		m_dlFontObj.text("ダウンロード中");
		m_dlFontObj.setPlacement(FontObj.PLACE.CENTER);	
		m_dlFontObj.setParentObj(this);
		
		m_exFontObj = new FontObj();
		m_exFontObj.setTransXYZ(-200f, -96f, 0f);
		m_exFontObj.setSize(20);
		m_exFontObj.setColor(1f, 1f, 1f, 1f);
		m_exFontObj.text("通信環境の良いところで通信を行ってください。\nまた、通信中はアプリを終了しないでください。\nデータが破損する可能性があります。");
		m_exFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_exFontObj.setParentObj(this);
		
		m_countFontObj = new FontObj();
		m_countFontObj.setTransXYZ(-224f, -28f, 0f);
		m_countFontObj.setSize(20);
		m_countFontObj.setColor(1f, 1f, 1f, 1f);
		m_countFontObj.text("0/10");
		m_countFontObj.setPlacement(FontObj.PLACE.RIGHT);
		m_countFontObj.setParentObj(this);
	}

	public void setMaxDL(int max)
	{
		m_dlMax = max;
	}

	public void setNowDL(int now)
	{
		m_dlNow = now;
	}

	public void addNowDL(int now = 1)
	{
		m_dlNow += now;
	}

	public void setProgress(float prog)
	{
		// Maps prog linearly to width: 0.5 gives an x scale of 287 and 1 gives 574; values outside
		// 0 to 1 are not clamped.
		m_gaugeObj.setScaleX(574 * prog);
	}
}
