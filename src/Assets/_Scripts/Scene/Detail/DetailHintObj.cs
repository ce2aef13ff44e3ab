/*
 * Shows a fixed hint panel, a centered title above a left-aligned multi-line explanation, with
 * both texts chosen by TYPE in setup. Visibility is a latched flag set by drawOn and drawOff, and
 * exec and draw return at once while it is off. setup builds the base sprite under this object and
 * both texts under the base.
 */
using UnityEngine;

public class DetailHintObj : BaseObj
{
	public enum TYPE
	{
		CHARACTERISTIC,
		ABILITY,

		MAX
	}

	protected TYPE		m_type;
	protected string	m_str;
	protected bool		m_drawFlag;
	protected int		m_id;
	protected int		m_idKeep;

	protected Vector2 m_baseTrans = new Vector2();

	protected SS5AnimeObj	m_baseObj;
	protected FontObj		m_titleObj;
	protected FontObj		m_exObj;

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
		// While hidden, calcMatrix is skipped as well, so the panel's transforms update only on
		// visible frames.
		if (!m_drawFlag)
		{
			return;
		}

		calcMatrix();

		if( m_baseObj != null)
		{
			m_baseObj.exec();
		}

		if (m_titleObj != null)
		{
			m_titleObj.exec();
		}

		if (m_exObj != null)
		{
			m_exObj.exec();
		}
	}

	/// <summary>
	/// 描画
	/// </summary>
	public override void draw()
	{
		if (!m_drawFlag)
		{
			return;
		}

		if( m_baseObj != null)
		{
			m_baseObj.draw();
		}

		if (m_titleObj != null)
		{
			m_titleObj.draw();
		}

		if (m_exObj != null)
		{
			m_exObj.draw();
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void exit()
	{
	}

	/// <summary>
	/// Texts are fixed at setup. Changing the type later needs a new setup call.
	/// </summary>
	public void setup(TYPE type = TYPE.CHARACTERISTIC)
	{
		m_type = type;

		// ベース
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/detail.bytes");
		m_baseObj.changeSeq(3, false);
		m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_baseObj.setUVSqueezeFlag(true, 1.0f);
		m_baseObj.setParentObj(this);

		// テキスト
		m_titleObj = new FontObj();
		m_titleObj.setTransXYZ(-0.0f, 52.0f, 0.0f);
		m_titleObj.setParentObj(m_baseObj);
		m_titleObj.setSize(24);
		m_titleObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		// Any type other than CHARACTERISTIC, MAX included, gets the ability wording.
		if (m_type== TYPE.CHARACTERISTIC)
		{
			m_titleObj.text("特性の開放方法");
		}
		else
		{
			m_titleObj.text("アビリティの開放方法");
		}
		m_titleObj.setPlacement(FontObj.PLACE.CENTER);

		// テキスト
		m_exObj = new FontObj();
		// The explanation starts 230 units left of the base centre, while the title is centered on
		// the base itself.
		m_exObj.setTransXYZ(-230.0f, 0.0f, 0.0f);
		m_exObj.setParentObj(m_baseObj);
		m_exObj.setSize(20);
		m_exObj.setSpaceOffsetY(6.0f);
		m_exObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		if (m_type == TYPE.CHARACTERISTIC)
		{
			m_exObj.text("以下の条件を満たすと特性が開放されます。\n・Lvを最大にする\n・鍵を解除する");
		}
		else
		{
			m_exObj.text("以下の条件を満たすとアビリティが開放されます。\n・Lvを最大にする\n・鍵を解除する");
		}
		m_exObj.setPlacement(FontObj.PLACE.LEFT);
	}

	/// <summary>
	/// exec null-checks every child, so calling drawOn before setup only computes this object's
	/// matrix.
	/// </summary>
	public void drawOn()
	{
		m_drawFlag = true;
	}

	public void drawOff()
	{
		m_drawFlag = false;
	}
}
