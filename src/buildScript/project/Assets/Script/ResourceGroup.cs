/*
 * Groups the SSA, SS5 and texture entries stored under one key string.
 */
using System.Collections.Generic;
using UnityEngine;

// パス毎の格納クラス
public class ResourceGroup
{
    public string m_key;
    public List<StSsaInfo> m_ssaList = new List<StSsaInfo>();
    public List<StSsa5Info> m_ssa5List = new List<StSsa5Info>();
    public List<StTextureInfo> m_texList = new List<StTextureInfo>();
}
