/*
 * Draws one textured quad whose texture scrolls sideways. exec adds m_speedX to both U coordinates
 * and subtracts 1 from both once m_u0 passes 1, which keeps the visible width. draw builds the
 * four corners, transforms them by m_mat, and sends four vertices to either the perspective or the
 * orthographic draw manager. The material for that call is looked up by texture path.
 */
using UnityEngine;

public class GachaRunBgObj : TexObj{
	public float m_keepCameraX;
	public float m_cameraSubX;
	public float m_mapHeight;
	public float m_keepCameraY;
	public float m_cameraSubY;
	public enum TYPE{
		NEAR,
		FAR,
		MAX
	};
	public TYPE m_type = TYPE.FAR;
	/// <summary>
	/// At the default of 0.0001 per frame, one full horizontal loop takes 10000 frames.
	/// </summary>
	public float m_speedX = 0.0001f;
	public float m_speedY = 0.02f;

	// 初期化
	override public void init(){
		
	}
	
	// 処理
	override public void exec(){
		m_u0 += m_speedX;
		m_u1 += m_speedX;
		
		if(m_u0 > 1){
			m_u0 -= 1;
			m_u1 -= 1;
		}
		
		base.exec();
	}
	
	// 描画
	override public void draw(){
		Vector3[] p = new Vector3[4];
		Matrix4x4 rotMat = StMath.matrixIdentity();
		
		string matName = m_texInfo.m_texPath;
		
		// Centering places the origin in the middle of the quad. Otherwise the origin is the
		// top-left corner and the quad extends right and down.
		if(m_centeringFlag == true){
			float halfX = m_width/2.0f;
			float halfY = m_height/2.0f;
			p[0] = new Vector3(-halfX,  halfY, 0);
			p[1] = new Vector3( halfX,  halfY, 0);
			p[2] = new Vector3(-halfX, -halfY, 0);
			p[3] = new Vector3( halfX, -halfY, 0);
		}else{
			p[0] = new Vector3( 0,  0, 0);
			p[1] = new Vector3( m_width,  0, 0);
			p[2] = new Vector3( 0, -m_height, 0);
			p[3] = new Vector3( m_width, -m_height, 0);
		}
		
		if(m_perspective == true){
			// In perspective, Y is flipped before m_mat is applied, since m_mat * convMat applies
			// convMat to the point first.
			Matrix4x4 convMat = Matrix4x4.Scale(new Vector3(1,-1,1));
			rotMat = m_mat * convMat;
		}else{
			rotMat *= m_mat;
		}
		
		p[0] = rotMat.MultiplyPoint(p[0]);
		p[1] = rotMat.MultiplyPoint(p[1]);
		p[2] = rotMat.MultiplyPoint(p[2]);
		p[3] = rotMat.MultiplyPoint(p[3]);
		
		// The UV order matches the corners: top-left, top-right, bottom-left, bottom-right, with
		// v1 on the top edge.
		Vector2[] t = {
			new Vector2(m_u0, m_v1),
			new Vector2(m_u1, m_v1),
			new Vector2(m_u0, m_v0),
			new Vector2(m_u1, m_v0)
		};
		
		if(m_perspective == true){
			StRenderer.m_drawManager.addVertex(p[0], t[0], m_color);
			StRenderer.m_drawManager.addVertex(p[1], t[1], m_color);
			StRenderer.m_drawManager.addVertex(p[2], t[2], m_color);
			StRenderer.m_drawManager.addVertex(p[3], t[3], m_color);
			StRenderer.m_drawManager.addIndexAndMaterial2(ResourceBinder.getMaterialInfo(matName), 4, m_indexTemp);
		}else{
			StRenderer.m_drawManagerOrtho.addVertex(p[0], t[0], m_color);
			StRenderer.m_drawManagerOrtho.addVertex(p[1], t[1], m_color);
			StRenderer.m_drawManagerOrtho.addVertex(p[2], t[2], m_color);
			StRenderer.m_drawManagerOrtho.addVertex(p[3], t[3], m_color);
			StRenderer.m_drawManagerOrtho.addIndexAndMaterial2(ResourceBinder.getMaterialInfo(matName), 4, m_indexTemp);
		}
	}
	
	// 解放
	override public void exit(){
		
	}
	
	public void setScrollSpeed(float x, float y){
		m_speedX = x;
		m_speedY = y;
	}
	
}
