/*
 * Collects vertices, UVs and colors over a frame, and groups triangle indices into batches,
 * starting a new batch whenever the material differs from the previous call. flush builds one mesh
 * with one submesh per batch, draws each submesh with the given matrix, and clears everything for
 * the next frame. Vertices must be added before their addIndexAndMaterial call, because indices
 * are offset from the current vertex count.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------
//	描画リスト: 頂点とマテリアルごとのインデックスを溜め、フレームの終わりに Unity へ渡す
//----------------------------------------------------------
public class DrawManager
{
	class Batch
	{
		public Material m_material;
		public List<int> m_index = new List<int>();
	}

	public List<Vector3> m_vertex = new List<Vector3>();
	public List<Vector2> m_uv = new List<Vector2>();
	List<Color> m_color = new List<Color>();
	List<Batch> m_batch = new List<Batch>();
	Mesh m_mesh = new Mesh();

	public void init()
	{
		m_vertex.Clear();
		m_uv.Clear();
		m_color.Clear();
		m_batch.Clear();
	}

	public void addVertex(Vector3 pos, Vector2 uv, Color col)
	{
		m_vertex.Add(pos);
		m_uv.Add(uv);
		m_color.Add(col);
	}

	// 直前に足した num 個の頂点を index の並びで三角形にする (同じマテリアルが続けば一つにまとめる)
	public void addIndexAndMaterial(Material mat, int num, int[] index)
	{
		// Only consecutive calls merge, so materials A, B, A make three batches.
		if (m_batch.Count == 0 || m_batch[m_batch.Count - 1].m_material != mat)
		{
			m_batch.Add(new Batch { m_material = mat });
		}
		// With 8 vertices and num 4, top is 4, and the template gives 4,5,6,5,7,6.
		int top = m_vertex.Count - num;
		List<int> list = m_batch[m_batch.Count - 1].m_index;
		foreach (int idx in index) list.Add(top + idx);
	}

	public void addIndexAndMaterial2(StMaterialInfo info, int num, int[] index)
	{
		addIndexAndMaterial(info.m_material, num, index);
	}

	// Unity へ渡して空にする
	public void flush(Matrix4x4 mat)
	{
		if (m_batch.Count > 0)
		{
			// The mesh is reused, so Clear runs first; otherwise old triangles could index past a
			// smaller new vertex array.
			m_mesh.Clear();
			m_mesh.vertices = m_vertex.ToArray();
			m_mesh.uv = m_uv.ToArray();
			m_mesh.colors = m_color.ToArray();
			m_mesh.subMeshCount = m_batch.Count;
			for (int i = 0; i < m_batch.Count; i++)
			{
				m_mesh.SetTriangles(m_batch[i].m_index.ToArray(), i);
				Graphics.DrawMesh(m_mesh, mat, m_batch[i].m_material, 0, null, i);
			}
		}
		// This runs even when no batch exists, which also drops vertices that never got indices.
		init();
	}
}
