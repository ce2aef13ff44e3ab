/*
 * Shows sequence 5 of the powerup animation file as one sprite parented to this object. setup must
 * run before exec or draw, which pass through to that sprite after calcMatrix.
 */
using UnityEngine;

public class MaterialItemWindowObj : BaseObj
{
	protected SsaObj m_baseObj;



	public MaterialItemWindowObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		calcMatrix();

		m_baseObj.exec();
	}

	public override void draw()
	{
		m_baseObj.draw();
	}

	public override void exit()
	{

	}

	public void setup()
	{
		m_baseObj = new SsaObj();
		m_baseObj.load("Graphics/Ss3Res/powerup.bytes");
		m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_baseObj.changeSeq(5);
		m_baseObj.setParentObj(this);
	}
}
