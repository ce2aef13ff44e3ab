/*
 * A textured quad queued on the ortho draw manager. exec updates the matrix, and draw builds four
 * corners centred on the origin. It transforms them by that matrix, pairs them with the stored UV
 * range and queues them with the texture's material. Nothing is queued until the texture has
 * loaded.
 */
using UnityEngine;

public class IconTexObj : TexObj
{
	public IconTexObj()
	{}

	public override void init()
	{}
	
	public override void exec()
	{
		calcMatrix();
	}
	
	public override void draw()
	{
		if (!isLoadedTexture()) { return; }

		Vector3[] vertex = new Vector3[4];
		Matrix4x4 mat = StMath.matrixIdentity();
		
		//--------------------------------------------------------------
		// テクスチャ取得
		string texName = m_texInfo.m_texPath;

		//--------------------------------------------------------------
		// 頂点計算
		float w = m_width/2.0f;
		float h = m_height/2.0f;
		// Corner order is top-left, top-right, bottom-left, bottom-right; width 64 and height 32
		// give x ±32 and y ±16.
		vertex[0] = new Vector3(-w,  h, 0.0f);
		vertex[1] = new Vector3( w,  h, 0.0f);
		vertex[2] = new Vector3(-w, -h, 0.0f);
		vertex[3] = new Vector3( w, -h, 0.0f);
		
		// Multiplying identity by m_mat leaves m_mat, so corners are transformed by this object's
		// matrix alone.
		mat = mat * m_mat;
		vertex[0] = mat.MultiplyPoint(vertex[0]);
		vertex[1] = mat.MultiplyPoint(vertex[1]);
		vertex[2] = mat.MultiplyPoint(vertex[2]);
		vertex[3] = mat.MultiplyPoint(vertex[3]);

		//--------------------------------------------------------------
		// UV計算
		float u0 = m_u0;
		float u1 = m_u1;
		float v0 = m_v0;
		float v1 = m_v1;
		// The UVs follow the vertex order, with v1 on the top corners and v0 on the bottom ones.
		Vector2[] uv = new Vector2[]{
			new Vector2(u0,v1),
			new Vector2(u1,v1),
			new Vector2(u0,v0),
			new Vector2(u1,v0),
		};

		//--------------------------------------------------------------
		// カラー計算
		Color color = m_calcColor;

		//--------------------------------------------------------------
		// 描画リストへ追加
		StRenderer.m_drawManagerOrtho.addVertex(vertex[0], uv[0], color);
		StRenderer.m_drawManagerOrtho.addVertex(vertex[1], uv[1], color);
		StRenderer.m_drawManagerOrtho.addVertex(vertex[2], uv[2], color);
		StRenderer.m_drawManagerOrtho.addVertex(vertex[3], uv[3], color);
		// The four vertices above are joined by the indices in m_indexTemp, using the material
		// looked up by the texture path.
		StRenderer.m_drawManagerOrtho.addIndexAndMaterial2(ResourceBinder.getMaterialInfo(texName),4,m_indexTemp);
	}
	
	public override void exit()
	{}
}
