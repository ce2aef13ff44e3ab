/*
 * Per-part record returned by the player's getPrioSet lookup by name. It groups a part's order,
 * alpha, matrices and flags, and holds references to the loaded cell, TRS, vertex and UV entries.
 */
using UnityEngine;

// SS5PrioSetはあくまでもSS5AnimePlayer生成したものの制御構造体 毎フレームStateが作られるわけでないので独立してて問題ないという想定
public class SS5PrioSet
{
	public int id;
	public int prio;
	public float alpha;
	public Matrix4x4 mtx;

	public StMatrix stMat;
	public string name;
	public byte type;
	public short cellIdx;
	public CellInfoSS5 cell = null;	// セルインデックスからパーツ管理配列に渡す参照をいれる
	public TRSInfoSS5 trs = null;
	public VertInfoSS5 vert = null;
	public UVTInfoSS5 uvT = null;
	public byte flag;
	public uint color;
	public ushort udata;
	public ushort inheritFlag;
	public int flipH;
	public int flipV;
	public int hide;
	public int rot;
	public string opt;
}
