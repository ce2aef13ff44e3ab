/*
 * Pairs an SS5 animation path with its loaded data, null until loaded.
 */
using UnityEngine;

public class StSsa5Info
{
	public string m_ssaPath;                         /**<ssaデータのパス名*/
	public SS5Anime m_ssa = null;              		/**<読み込んだssaデータ*/
}
