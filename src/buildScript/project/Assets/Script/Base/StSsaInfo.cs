/*
 * Pairs a SpriteStudioAnime path with its loaded data, null until loaded.
 */
using UnityEngine;

public class StSsaInfo
{
	public string m_ssaPath;						/**<ssaデータのパス名*/
	public SpriteStudioAnime m_ssa = null;			/**<読み込んだssaデータ*/
}
