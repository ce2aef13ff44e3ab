/*
 * Shows a skill name and description panel whose content and position arrive as a comma-separated
 * string through setStr. exec parses a pending string, looks the skill up in DatabaseManager only
 * when the id differs from the last one, offsets the base sprite by TYPE, and then runs the
 * children. The draw flag is rebuilt on every exec, so the panel stays visible only while setStr
 * is called before each frame's exec. setup must run first, because the text and number objects
 * are used without null checks while a string is pending.
 */
using System;
using UnityEngine;

public class DetailAbilityExObj : BaseObj
{
	public enum TYPE
	{
		RIDER,
		ORGANAIZATION,
		PU_EVOL,

		MAX
	}

	protected TYPE		m_type;
	protected string	m_str;
	protected bool		m_drawFlag;
	protected int		m_id;
	protected int		m_index;
	protected int		m_idKeep;

	protected Vector2 m_baseTrans = new Vector2();

	protected SS5AnimeObj	m_baseObj;
	protected SS5AnimeObj	m_numberObj;
	protected FontObj		m_nameObj;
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
		// A pending string turns drawing on for this frame only. m_str is cleared after parsing,
		// so the next exec turns drawing off unless setStr was called again.
		if( m_str != null )
		{
			m_drawFlag = true;

			string[] parse;
			// The expected format is "id,index,x,y". For example, "12,3,100,-40" gives m_id 12,
			// m_index 3 and a base position of (100,-40). Fewer than four fields, or a field that
			// is not an integer, makes the parse throw.
			parse = m_str.Split(',');

			m_id	 = int.Parse(parse[0]);
			m_index	 = int.Parse(parse[1]);

			m_baseTrans.x = int.Parse(parse[2]);
			m_baseTrans.y = int.Parse(parse[3]);

			m_str = null;

			// m_idKeep starts at 0, so an id of 0 on the first string skips the lookup and leaves
			// the empty texts from setup.
			if (m_id != m_idKeep)
			{
				m_idKeep = m_id;

				// データベースからスキルデータ作成
				SkillData skillD = DatabaseManager.getSkillData(m_id);

				m_nameObj.text(skillD.m_name);
				// The stored description holds literal backslash sequences. "\\r\\n" is replaced
				// first so that the "\\n" pass cannot leave a stray literal "\\r". For example,
				// "A\\r\\nB" becomes "A" + newline + "B".
				string inst = skillD.m_inst.Replace("\\r\\n", "\n");
				inst = inst.Replace("\\n", "\n");
				m_exObj.text(inst);
			}

			// シーケンス指定
			m_numberObj.changeSeq2(7, m_index, false);
		}
		else
		{
			m_drawFlag = false;
		}

		if (!m_drawFlag)
		{
			return;
		}

		calcMatrix();

		if( m_baseObj != null)
		{
			// For a base of (100,0): RIDER places the sprite at (-100,144), PU_EVOL at (300,144),
			// and any other type at (-100,-144).
			if (m_type == TYPE.RIDER)
			{
				m_baseObj.setTransXYZ(m_baseTrans.x -200.0f, m_baseTrans.y + 144.0f, 0.0f);
			}
			else if (m_type == TYPE.PU_EVOL)
			{
				m_baseObj.setTransXYZ(m_baseTrans.x + 200.0f, m_baseTrans.y + 144.0f, 0.0f);
			}
			else
			{
				m_baseObj.setTransXYZ(m_baseTrans.x - 200.0f, m_baseTrans.y - 144.0f, 0.0f);
			}
			m_baseObj.exec();
		}

		if( m_numberObj != null)
		{
			m_numberObj.exec();
		}

		if (m_nameObj != null)
		{
			m_nameObj.exec();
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

		if( m_numberObj != null)
		{
			m_numberObj.draw();
		}

		if (m_nameObj != null)
		{
			m_nameObj.draw();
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
	/// The number and text objects are parented to m_baseObj, so the per-type placement done in
	/// exec moves the whole panel together.
	/// </summary>
	public void setup(TYPE type = TYPE.RIDER)
	{
		m_type = type;

		// ベース
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/detail.bytes");
		m_baseObj.changeSeq(2, false);
		m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_baseObj.setUVSqueezeFlag(true, 1.0f);
		m_baseObj.setParentObj(this);

		// アイコン
		m_numberObj = new SS5AnimeObj();
		m_numberObj.load("Graphics/UI/anim/detail.bytes");
		m_numberObj.changeSeq2(7, 0, false);
		m_numberObj.setTransXYZ(-176.0f, 56.0f, 0.0f);
		m_numberObj.setParentObj(m_baseObj);

		// テキスト
		m_nameObj = new FontObj();
		m_nameObj.setTransXYZ(-230.0f, 33.0f, 0.0f);
		m_nameObj.setParentObj(m_baseObj);
		m_nameObj.setSize(24);
		m_nameObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_nameObj.text( "" );
		m_nameObj.setPlacement(FontObj.PLACE.LEFT);

		// テキスト
		m_exObj = new FontObj();
		m_exObj.setTransXYZ(-230.0f, -5.0f, 0.0f);
		m_exObj.setParentObj(m_baseObj);
		m_exObj.setSize(20);
		m_exObj.setSpaceOffsetY(6.0f);
		m_exObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_exObj.text( "" );
		m_exObj.setPlacement(FontObj.PLACE.LEFT);
	}

	/// <summary>
	/// The string is only stored here. Parsing waits for the next exec.
	/// </summary>
	public void setStr(string str)
	{
		m_str = str;
	}
}
