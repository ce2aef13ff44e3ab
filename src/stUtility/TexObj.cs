/*
 * Draws one texture as a single quad. load fetches the texture info and sets the quad to the
 * texture's pixel size, and the setters change the size, origin, UV rectangle and edge inset. exec
 * calls calcMatrix, and draw then reads m_mat to place four corner vertices, pairs them with UVs
 * and m_calcColor, and hands them to the perspective or orthographic draw manager. Nothing is
 * drawn until the texture reports loaded.
 */
using UnityEngine;

//----------------------------------------------------------
//	テクスチャ一枚を四角形で描くオブジェクト
//----------------------------------------------------------
public class TexObj : BaseObj
{
	protected StTextureInfo m_texInfo = null;
	protected float m_width = 0f;
	protected float m_height = 0f;
	protected float m_u0 = 0f;
	protected float m_v0 = 0f;
	protected float m_u1 = 1f;
	protected float m_v1 = 1f;
	protected bool m_centeringFlag = false;	// 中心を原点にするか (false なら左上)
	protected bool m_perspective = false;		// パース付き (3D) で描くか
	protected float m_uvSqueeze = 0f;			// UV を内側へ寄せるテクセル数 (にじみ防止)

	public TexObj()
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
		if (!isLoadedTexture()) { return; }

		Vector3[] pos = new Vector3[4];
		// Corners go top-left, top-right, bottom-left, bottom-right with y pointing up, so an
		// uncentred quad hangs down and right from its origin; centred, width 64 and height 32
		// span (-32, 16) to (32, -16).
		if (m_centeringFlag)
		{
			float w = m_width / 2f;
			float h = m_height / 2f;
			pos[0] = new Vector3(-w, h, 0f);
			pos[1] = new Vector3(w, h, 0f);
			pos[2] = new Vector3(-w, -h, 0f);
			pos[3] = new Vector3(w, -h, 0f);
		}
		else
		{
			pos[0] = new Vector3(0f, 0f, 0f);
			pos[1] = new Vector3(m_width, 0f, 0f);
			pos[2] = new Vector3(0f, -m_height, 0f);
			pos[3] = new Vector3(m_width, -m_height, 0f);
		}
		// In perspective mode the scale is applied to each point before m_mat, so every vertex y
		// is negated first.
		Matrix4x4 mat = m_perspective ? m_mat * Matrix4x4.Scale(new Vector3(1f, -1f, 1f)) : m_mat;

		// Converts the inset from texels to UV units: with setUVSqueezeFlag(true) the inset is
		// 0.5, so a 256-wide texture gives su = 0.5 / 256 ≈ 0.002, which pulls both u edges
		// inward.
		float su = m_uvSqueeze / m_texInfo.m_tex.width;
		float sv = m_uvSqueeze / m_texInfo.m_tex.height;
		// The UVs follow the order of pos: the top corners take v1 and the bottom corners take v0,
		// matching setTextureUV where v1 is the top.
		Vector2[] uv = {
			new Vector2(m_u0 + su, m_v1 - sv),
			new Vector2(m_u1 - su, m_v1 - sv),
			new Vector2(m_u0 + su, m_v0 + sv),
			new Vector2(m_u1 - su, m_v0 + sv),
		};

		DrawManager drawMan = m_perspective ? StRenderer.m_drawManager : StRenderer.m_drawManagerOrtho;
		for (int i = 0; i < 4; i++)
		{
			drawMan.addVertex(mat.MultiplyPoint(pos[i]), uv[i], m_calcColor);
		}
		drawMan.addIndexAndMaterial2(ResourceBinder.getMaterialInfo(m_texInfo.m_texPath), 4, m_indexTemp);
	}

	public override void exit()
	{
	}

	//----------------------------------------------------------
	//	テクスチャ読み込み (大きさはテクスチャの大きさ)
	//----------------------------------------------------------
	public void load(string path)
	{
		m_texInfo = ResourceBinder.getTextureInfo(path);
		// If the texture is null, the size is left as it was, which is 0 unless setSize was
		// called.
		if (m_texInfo.m_tex != null)
		{
			m_width = m_texInfo.m_tex.width;
			m_height = m_texInfo.m_tex.height;
		}
	}

	public bool isLoadedTexture()
	{
		return m_texInfo != null && m_texInfo.isLoaded();
	}

	public string getTexturePath()
	{
		return m_texInfo != null ? m_texInfo.m_texPath : null;
	}

	public void setSize(float w, float h)
	{
		m_width = w;
		m_height = h;
	}

	public void setCentering(bool flag) { m_centeringFlag = flag; }
	public void setPerspective(bool flag) { m_perspective = flag; }

	public void setUVSqueezeFlag(bool flag, float param = 1f)
	{
		// param is halved, so the default of 1 insets each edge by half a texel, and turning the
		// flag off resets the inset to 0.
		m_uvSqueeze = flag ? param * 0.5f : 0f;
	}

	// UV を 0～1 で指定 (v0 が下、v1 が上)
	public void setTextureUV(float u0, float v0, float u1, float v1)
	{
		m_u0 = u0;
		m_v0 = v0;
		m_u1 = u1;
		m_v1 = v1;
	}

	// UV をテクスチャ上のピクセル (左上から) で指定
	public void setTextureSizeUV(float x, float y, float w, float h)
	{
		if (!isLoadedTexture()) { return; }
		float tw = m_texInfo.m_tex.width;
		float th = m_texInfo.m_tex.height;
		// Pixel y counts down from the top while v counts up from the bottom, so y is flipped: on
		// a 256x256 texture, (0, 0, 64, 32) gives u0 0, v0 0.875, u1 0.25, v1 1. Nothing changes
		// while the texture is not loaded.
		setTextureUV(x / tw, 1f - (y + h) / th, (x + w) / tw, 1f - y / th);
	}
}
