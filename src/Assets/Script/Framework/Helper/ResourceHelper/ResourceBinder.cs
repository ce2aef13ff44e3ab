/*
 * Keeps a static registry of textures, materials and two kinds of sprite animation, keyed by path
 * string, and builds or loads each one the first time it is asked for. Lookups search a
 * keep-forever list first, then a general list, then the per-key resource groups. On a miss, the
 * item is loaded through a source chosen by static flags and is filed into the current resource
 * group if one is set, otherwise into the general list. Materials are cloned from template
 * materials loaded by init, picked from the depth, culling and blend state read from StRenderer,
 * and linked back to their texture so that deleting a texture or group removes them from the
 * material list. init must run before any material or font call. A small polled state machine lets
 * callers queue texture and SS5 loads and drain them one item per queue per asyncLoad call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class ResourceBinder
{
	/** アセットバンドルで読み込んだかどうかのフラグ */
	public static bool m_assetsBuldleFlag = false;
	
	/** パッカー読み込みかどうか */
	public static bool m_outsideFlag = false;

	/** ローカルから読み込む */
	public static bool m_localFlag = false;

	/** グループ名(解放処理用) */
	public static string m_currentResGroup = null;

	/** マテリアル識別子用 */
	public static int m_materialRegistId = 0;

	// 格納用リスト
	static List<StSsaInfo> m_ssaList = new List<StSsaInfo>();
	static List<StSsa5Info> m_ssa5List = new List<StSsa5Info>();
	static List<StTextureInfo> m_texList = new List<StTextureInfo>();
	static List<StMaterialInfo> m_materialList = new List<StMaterialInfo>();
	/// <summary>
	/// Each group holds its own texture, SSA and SS5 lists under one key; setResourceGroup creates
	/// a group and deleteResourceGroup discards a whole group at once.
	/// </summary>
	static List<ResourceGroup> m_resourceGroup = new List<ResourceGroup>();		// リソースグループ

	// ずっと保持しておくリスト
	static List<StSsaInfo> m_ssaListAlways = new List<StSsaInfo>();
	/// <summary>
	/// Only the add*Always methods fill these lists, and nothing here removes from them, clearAll
	/// included, so their entries last for the life of the process.
	/// </summary>
	static List<StSsa5Info> m_ssa5ListAlways = new List<StSsa5Info>();
	static List<StTextureInfo> m_texListAlways = new List<StTextureInfo>();

    ////////////////////////////////////////////////////////////
    // 通常マテリアル

    static Material m_normalMaterial_Do_Co = null;
	/// <summary>
	/// The _Do_ templates are chosen when StRenderer.getDepthFlag() is true and the _Dx_ ones when
	/// it is false; _Co and _Cx follow getCullingFlag() the same way.
	/// </summary>
	static Material m_normalMaterial_Do_Cx = null;
	static Material m_normalMaterial_Dx_Co = null;
	static Material m_normalMaterial_Dx_Cx = null;

    ////////////////////////////////////////////////////////////
    // カラー加算マテリアル

    static Material m_colorAddMaterial_Do_Co = null;
	/// <summary>
	/// Chosen when the color blend type is anything other than MUL.
	/// </summary>
	static Material m_colorAddMaterial_Do_Cx = null;
	static Material m_colorAddMaterial_Dx_Co = null;
	static Material m_colorAddMaterial_Dx_Cx = null;

    ////////////////////////////////////////////////////////////
    // アルファ加算マテリアル

    static Material m_alphaAddMaterial_Do_Co = null;
	/// <summary>
	/// Only getMaterial2Info picks these, when the color blend is MUL and the alpha blend is not.
	/// </summary>
	static Material m_alphaAddMaterial_Do_Cx = null;
	static Material m_alphaAddMaterial_Dx_Co = null;
	static Material m_alphaAddMaterial_Dx_Cx = null;

    ////////////////////////////////////////////////////////////
    // カラーアルファ加算マテリアル

    static Material m_colorAlphaAddMaterial_Do_Co = null;
	/// <summary>
	/// Only getMaterial2Info picks these, when neither the color blend nor the alpha blend is MUL.
	/// </summary>
	static Material m_colorAlphaAddMaterial_Do_Cx = null;
	static Material m_colorAlphaAddMaterial_Dx_Co = null;
	static Material m_colorAlphaAddMaterial_Dx_Cx = null;

	////////////////////////////////////////////////////////////
	// フォント用マテリアル
	static Material m_fontMaterial_Do_Co = null;
	/// <summary>
	/// Separate clones made in init, so setFontTexture can change their main texture without
	/// touching the templates or any per-texture material.
	/// </summary>
	static Material m_fontMaterial_Do_Cx = null;
	static Material m_fontMaterial_Dx_Co = null;
	static Material m_fontMaterial_Dx_Cx = null;

	/// <summary>
	/// Fixed records for the font materials. Their IDs 100001 to 100004 lie above anything
	/// getMaterialRegistID can return (at most 99998), so they never equal a generated ID.
	/// </summary>
	static StMaterialInfo m_fontMaterialInfo_Do_Co = null;
	static StMaterialInfo m_fontMaterialInfo_Do_Cx = null;
	static StMaterialInfo m_fontMaterialInfo_Dx_Co = null;
	static StMaterialInfo m_fontMaterialInfo_Dx_Cx = null;

	public static FilterMode m_texFilterMode = FilterMode.Bilinear;	// デフォルトは補完

	/// <summary>
	/// Polled progress of the queued loads. The add* methods move WAIT to START_ORDER, the caller
	/// moves it to EXEC through changeAcyncStateExec, asyncLoad sets FINISH once both queues are
	/// empty, and resetAsyncStateTexture returns it to WAIT.
	/// </summary>
	public enum ASYNC_STATE
	{
		WAIT,			// 処理なし
		START_ORDER,	// 開始命令
		EXEC,			// 処理中
		FINISH,			// 終了
		MAX
	}

	/// <summary>
	/// One-entry caches of the last hit, checked before any list scan; resetCurrent clears the
	/// material cache and clearAll clears both.
	/// </summary>
	static StTextureInfo m_currentTextureInfo = null;
	static StMaterialInfo m_currentMaterialInfo = null;
		
	static ASYNC_STATE m_asyncState = ASYNC_STATE.WAIT;
	/// <summary>
	/// FIFO queues that asyncLoad drains from index 0.
	/// </summary>
	static List<StAsyncTextureInfo> m_asyncTexList = new List<StAsyncTextureInfo>();
	static List<StAsyncSs5Info> m_asyncSs5List = new List<StAsyncSs5Info>();
	static List<StAsyncTextureAtlasInfo> m_asyncTexAtlasList = new List<StAsyncTextureAtlasInfo>();

	/**
	 * 初期化
	 */
	public static void init()
	{
        // マテリアル
        m_normalMaterial_Do_Co = Resources.Load("FrameWork/Shader/normal_Do_Co") as Material;
		// Paths are relative to a Resources folder and omit the file extension; a missing asset
		// leaves the field null.
		m_normalMaterial_Do_Cx = Resources.Load("FrameWork/Shader/normal_Do_Cx") as Material;
		m_normalMaterial_Dx_Co = Resources.Load("FrameWork/Shader/normal_Dx_Co") as Material;
		m_normalMaterial_Dx_Cx = Resources.Load("FrameWork/Shader/normal_Dx_Cx", typeof(Material)) as Material;
        m_colorAddMaterial_Do_Co = Resources.Load("FrameWork/Shader/color_add_Do_Co") as Material;
		m_colorAddMaterial_Do_Cx = Resources.Load("FrameWork/Shader/color_add_Do_Cx", typeof(Material)) as Material;
		m_colorAddMaterial_Dx_Co = Resources.Load("FrameWork/Shader/color_add_Dx_Co", typeof(Material)) as Material;
		m_colorAddMaterial_Dx_Cx = Resources.Load("FrameWork/Shader/color_add_Dx_Cx", typeof(Material)) as Material;
        m_alphaAddMaterial_Do_Co = Resources.Load("FrameWork/Shader/alpha_add_Do_Co") as Material;
		m_alphaAddMaterial_Do_Cx = Resources.Load("FrameWork/Shader/alpha_add_Do_Cx", typeof(Material)) as Material;
		m_alphaAddMaterial_Dx_Co = Resources.Load("FrameWork/Shader/alpha_add_Dx_Co", typeof(Material)) as Material;
		m_alphaAddMaterial_Dx_Cx = Resources.Load("FrameWork/Shader/alpha_add_Dx_Cx", typeof(Material)) as Material;
		m_colorAlphaAddMaterial_Do_Co = Resources.Load("FrameWork/Shader/color_alpha_add_Do_Co", typeof(Material)) as Material;
		m_colorAlphaAddMaterial_Do_Cx = Resources.Load("FrameWork/Shader/color_alpha_add_Do_Cx", typeof(Material)) as Material;
		m_colorAlphaAddMaterial_Dx_Co = Resources.Load("FrameWork/Shader/color_alpha_add_Dx_Co", typeof(Material)) as Material;
		m_colorAlphaAddMaterial_Dx_Cx = Resources.Load("FrameWork/Shader/color_alpha_add_Dx_Cx", typeof(Material)) as Material;

		////////////////////////////////////////////////////////////
		m_fontMaterial_Do_Co = new Material(m_colorAddMaterial_Do_Co);
		// These are clones, not references, of the color-add templates, so a mainTexture change on
		// them stays on these four objects.
		m_fontMaterial_Do_Cx = new Material(m_colorAddMaterial_Do_Cx);
		m_fontMaterial_Dx_Co = new Material(m_colorAddMaterial_Dx_Co);
		m_fontMaterial_Dx_Cx = new Material(m_colorAddMaterial_Dx_Cx);
		
		// Each record mirrors the depth and culling flags of its material, so getFontMaterialInfo
		// returns the record that matches the current StRenderer state.
		m_fontMaterialInfo_Do_Co = new StMaterialInfo();
		m_fontMaterialInfo_Do_Co.m_texPath = "fontMaterial_Do_Co";
		m_fontMaterialInfo_Do_Co.m_material = m_fontMaterial_Do_Co;
		m_fontMaterialInfo_Do_Co.m_depthFlag = true;
		m_fontMaterialInfo_Do_Co.m_cullingFlag = true;
		m_fontMaterialInfo_Do_Co.m_registID = 100001;
		m_fontMaterialInfo_Do_Co.m_blendType = StRenderer.COLOR_BLEND.MUL;

		m_fontMaterialInfo_Do_Cx = new StMaterialInfo();
		m_fontMaterialInfo_Do_Cx.m_texPath = "fontMaterial_Do_Cx";
		m_fontMaterialInfo_Do_Cx.m_material = m_fontMaterial_Do_Cx;
		m_fontMaterialInfo_Do_Cx.m_depthFlag = true;
		m_fontMaterialInfo_Do_Cx.m_cullingFlag = false;
		m_fontMaterialInfo_Do_Cx.m_registID = 100002;
		m_fontMaterialInfo_Do_Cx.m_blendType = StRenderer.COLOR_BLEND.MUL;
		
		m_fontMaterialInfo_Dx_Co = new StMaterialInfo();
		m_fontMaterialInfo_Dx_Co.m_texPath = "fontMaterial_Dx_Co";
		m_fontMaterialInfo_Dx_Co.m_material = m_fontMaterial_Dx_Co;
		m_fontMaterialInfo_Dx_Co.m_depthFlag = false;
		m_fontMaterialInfo_Dx_Co.m_cullingFlag = true;
		m_fontMaterialInfo_Dx_Co.m_registID = 100003;
		m_fontMaterialInfo_Dx_Co.m_blendType = StRenderer.COLOR_BLEND.MUL;
		
		m_fontMaterialInfo_Dx_Cx = new StMaterialInfo();
		m_fontMaterialInfo_Dx_Cx.m_texPath = "fontMaterial_Dx_Cx";
		m_fontMaterialInfo_Dx_Cx.m_material = m_fontMaterial_Dx_Cx;
		m_fontMaterialInfo_Dx_Cx.m_depthFlag = false;
		m_fontMaterialInfo_Dx_Cx.m_cullingFlag = false;
		m_fontMaterialInfo_Dx_Cx.m_registID = 100004;
		m_fontMaterialInfo_Dx_Cx.m_blendType = StRenderer.COLOR_BLEND.MUL;
	}

	/// <summary>
	/// Sets the same texture on all four font materials; these fields are null until init has run.
	/// </summary>
	public static void setFontTexture(Texture tex)
	{
		m_fontMaterial_Do_Co.mainTexture = tex;
		m_fontMaterial_Do_Cx.mainTexture = tex;
		m_fontMaterial_Dx_Co.mainTexture = tex;
		m_fontMaterial_Dx_Cx.mainTexture = tex;
	}

	/**
	 * リソースグループ名を設定
	 */
	public static void setResourceGroup(string key)
	{
		// A null key turns grouping off, so later loads go to the general lists.
		if(key == null)
		{
			m_currentResGroup = null;
			return;
		}

		m_currentResGroup = key;
		// Selecting an existing key only makes it current, while a new key also creates an empty
		// group; calling with "a" twice therefore leaves one group "a".
		for(int i=0;i<m_resourceGroup.Count;i++)
		{
			if(m_resourceGroup[i].m_key == key)
			{
				return;
			}
		}

		ResourceGroup group = new ResourceGroup();
		group.m_key = key;
		m_resourceGroup.Add(group);
	}

	/**
	 * リソースグループを削除
	 */
	public static void deleteResourceGroup(string key)
	{
		// The current key is cleared first when it matches, so later loads stop being filed into
		// the group that is being removed.
		if(m_currentResGroup == key)
		{
			m_currentResGroup = null;
		}

		for(int i=0;i<m_resourceGroup.Count;i++)
		{
			if(m_resourceGroup[i].m_key == key)
			{
				// テクスチャリスト
				for(int j=0;j<m_resourceGroup[i].m_texList.Count;j++)
				{
					// Only materials reached through the group's textures are removed from
					// m_materialList; the group's SSA and SS5 entries go with the group object
					// itself.
					for(int l=0;l<m_resourceGroup[i].m_texList[j].m_matList.Count;l++)
					{
						deleteMaterial(m_resourceGroup[i].m_texList[j].m_matList[l]);
					}
				}
				// Removing inside the loop is harmless because the method returns right after.
				m_resourceGroup.RemoveAt(i);
				return;
			}
		}
	}

	/**
	 * 未使用アセットを解放
	 */
	public static void clearCache()
	{
		// Unity frees only assets that nothing references, so anything still held in these lists
		// stays loaded.
		Resources.UnloadUnusedAssets();
	}

	/**
	 * マテリアル識別子作成
	 */
	public static int getMaterialRegistID()
	{
		// Cycles through 0..99998. Starting from 0 the first call returns 1, and once the counter
		// reaches 99998 the next call returns 0, so IDs are distinct only among the last 99999
		// issued.
		m_materialRegistId = (m_materialRegistId + 1) % 99999;
		return m_materialRegistId;
	}

	/**
	 * マテリアル取得
	 */
	public static Material getMaterial(string filename)
	{
		// Fast path: the last material handed out is reused when its texture path and all three
		// render states match the current StRenderer state.
		if(((m_currentMaterialInfo != null) && (m_currentMaterialInfo.m_texPath == filename)) && (m_currentMaterialInfo.m_depthFlag == StRenderer.getDepthFlag()) && (m_currentMaterialInfo.m_cullingFlag == StRenderer.getCullingFlag()) && (m_currentMaterialInfo.m_blendType == StRenderer.getBlendType()))
		{
			return m_currentMaterialInfo.m_material;
		}

		string path = filename;
		// Materials are keyed by path plus depth, culling and blend type, so one texture can own
		// one material per distinct combination; alpha blend type is not part of this key.
		for(int i=0;i<m_materialList.Count;i++)
		{
			if((m_materialList[i].m_texPath == path) && (m_materialList[i].m_depthFlag == StRenderer.getDepthFlag()) && (m_materialList[i].m_cullingFlag == StRenderer.getCullingFlag()) && (m_materialList[i].m_blendType == StRenderer.getBlendType()))
			{
				m_currentMaterialInfo = m_materialList[i];
				return m_materialList[i].m_material;
			}
		}

		Material mat = null;

		// Depth picks the Do or Dx set and culling the Co or Cx set; a MUL blend takes the normal
		// template and any other blend the color-add one. For example, depth true, culling false
		// and a non-MUL blend clones m_colorAddMaterial_Do_Cx.
		if(StRenderer.getDepthFlag())
		{
			if(StRenderer.getCullingFlag())
			{
				if(StRenderer.getBlendType() == StRenderer.COLOR_BLEND.MUL)
				{
					mat = new Material(m_normalMaterial_Do_Co);
				}
				else
				{
					mat = new Material(m_colorAddMaterial_Do_Co);
				}
			}
			else
			{
				if(StRenderer.getBlendType() == StRenderer.COLOR_BLEND.MUL)
				{
					mat = new Material(m_normalMaterial_Do_Cx);
				}
				else
				{
					mat = new Material(m_colorAddMaterial_Do_Cx);
				}
			}
		}
		else
		{
			if(StRenderer.getCullingFlag())
			{
				if(StRenderer.getBlendType() == StRenderer.COLOR_BLEND.MUL)
				{
					mat = new Material(m_normalMaterial_Dx_Co);
				}
				else
				{
					mat = new Material(m_colorAddMaterial_Dx_Co);
				}
			}
			else
			{
				if(StRenderer.getBlendType() == StRenderer.COLOR_BLEND.MUL)
				{
					mat = new Material(m_normalMaterial_Dx_Cx);
				}
				else
				{
					mat = new Material(m_colorAddMaterial_Dx_Cx);
				}
			}
		}

		// Finds or loads the texture, which may file it into the current resource group. The new
		// record is added to the texture's m_matList so that destroyTexture and
		// deleteResourceGroup can remove it from m_materialList later.
		StTextureInfo texInfo = getTextureInfo(filename);

		mat.mainTexture = texInfo.m_tex;

		StMaterialInfo info = new StMaterialInfo();
		info.m_texPath = path;
		info.m_material = mat;
		info.m_depthFlag = StRenderer.getDepthFlag();
		info.m_cullingFlag = StRenderer.getCullingFlag();
		info.m_blendType = StRenderer.getBlendType();
		info.m_registID = getMaterialRegistID();

		m_materialList.Add(info);
		texInfo.m_matList.Add(info);

		// The new record becomes the fast-path cache for the next lookup.
		m_currentMaterialInfo = info;
		return mat;
	}

	/**
	 * マテリアル取得
	 */
	public static StMaterialInfo getMaterialInfo(string filename)
	{
		// Same lookup, template choice and registration as getMaterial, but returns the info
		// record, which also carries the registry ID.
		if(((m_currentMaterialInfo != null) && (m_currentMaterialInfo.m_texPath == filename)) && (m_currentMaterialInfo.m_depthFlag == StRenderer.getDepthFlag()) && (m_currentMaterialInfo.m_cullingFlag == StRenderer.getCullingFlag()) && (m_currentMaterialInfo.m_blendType == StRenderer.getBlendType()))
		{
			return m_currentMaterialInfo;
		}

		string path = filename;
		for(int i=0;i<m_materialList.Count;i++)
		{
			if((m_materialList[i].m_texPath == path) && (m_materialList[i].m_depthFlag == StRenderer.getDepthFlag()) && (m_materialList[i].m_cullingFlag == StRenderer.getCullingFlag()) && (m_materialList[i].m_blendType == StRenderer.getBlendType()))
			{
				m_currentMaterialInfo = m_materialList[i];
				return m_materialList[i];
			}
		}
		
		Material mat = null;
		
		if(StRenderer.getDepthFlag())
		{
			if(StRenderer.getCullingFlag())
			{
				if(StRenderer.getBlendType() == StRenderer.COLOR_BLEND.MUL)
				{
					mat = new Material(m_normalMaterial_Do_Co);
				}
				else
				{
					mat = new Material(m_colorAddMaterial_Do_Co);
				}
			}
			else
			{
				if(StRenderer.getBlendType() == StRenderer.COLOR_BLEND.MUL)
				{
					mat = new Material(m_normalMaterial_Do_Cx);
				}
				else
				{
					mat = new Material(m_colorAddMaterial_Do_Cx);
				}
			}
		}
		else
		{
			if(StRenderer.getCullingFlag())
			{
				if(StRenderer.getBlendType() == StRenderer.COLOR_BLEND.MUL)
				{
					mat = new Material(m_normalMaterial_Dx_Co);
				}
				else
				{
					mat = new Material(m_colorAddMaterial_Dx_Co);
				}
			}
			else
			{
				if(StRenderer.getBlendType() == StRenderer.COLOR_BLEND.MUL)
				{
					mat = new Material(m_normalMaterial_Dx_Cx);
				}
				else
				{
					mat = new Material(m_colorAddMaterial_Dx_Cx);
				}
			}
		}
		
		StTextureInfo texInfo = getTextureInfo(filename);
		
		mat.mainTexture = texInfo.m_tex;
		
		StMaterialInfo info = new StMaterialInfo();
		info.m_texPath = path;
		info.m_material = mat;
		info.m_depthFlag = StRenderer.getDepthFlag();
		info.m_cullingFlag = StRenderer.getCullingFlag();
		info.m_blendType = StRenderer.getBlendType();
		info.m_registID = getMaterialRegistID();
		
		m_materialList.Add(info);
		texInfo.m_matList.Add(info);
		
		m_currentMaterialInfo = info;
		return info;
	}

	/**
	 * マテリアル取得
	 */
	public static StMaterialInfo getMaterial2Info(string filename)
	{
		// Like getMaterialInfo, but alpha blend type is also part of the key, both in this fast
		// path and in the list scan below.
		if(((m_currentMaterialInfo != null) && (m_currentMaterialInfo.m_texPath == filename)) && (m_currentMaterialInfo.m_depthFlag == StRenderer.getDepthFlag()) && (m_currentMaterialInfo.m_cullingFlag == StRenderer.getCullingFlag()) && (m_currentMaterialInfo.m_blendType == StRenderer.getBlendType()) && (m_currentMaterialInfo.m_alphaBlendType == StRenderer.getAlphaBlendType()))
		{
			return m_currentMaterialInfo;
		}
		
		string path = filename;
		for(int i=0;i<m_materialList.Count;i++)
		{
			if((m_materialList[i].m_texPath == path) && (m_materialList[i].m_depthFlag == StRenderer.getDepthFlag()) && (m_materialList[i].m_cullingFlag == StRenderer.getCullingFlag()) && (m_materialList[i].m_blendType == StRenderer.getBlendType()) && (m_materialList[i].m_alphaBlendType == StRenderer.getAlphaBlendType()))
			{
				m_currentMaterialInfo = m_materialList[i];
				return m_materialList[i];
			}
		}
		
		Material mat = null;
		
		// Within each depth and culling set there are four choices. Color MUL with alpha MUL gives
		// normal, color MUL with other alpha gives alpha-add, other color with alpha MUL gives
		// color-add, and neither MUL gives color-alpha-add. For example, depth false, culling true
		// and both non-MUL clones m_colorAlphaAddMaterial_Dx_Co.
		if(StRenderer.getDepthFlag())
		{
			if(StRenderer.getCullingFlag())
			{
				if(StRenderer.getBlendType() == StRenderer.COLOR_BLEND.MUL)
				{
					if(StRenderer.getAlphaBlendType() == StRenderer.ALPHA_BLEND.MUL)
					{
						mat = new Material(m_normalMaterial_Do_Co);
					}
					else
					{
						mat = new Material(m_alphaAddMaterial_Do_Co);
					}
				}
				else
				{
					if(StRenderer.getAlphaBlendType() == StRenderer.ALPHA_BLEND.MUL)
					{
						mat = new Material(m_colorAddMaterial_Do_Co);
					}
					else
					{
						mat = new Material(m_colorAlphaAddMaterial_Do_Co);
					}
				}
			}
			else
			{
				if(StRenderer.getBlendType() == StRenderer.COLOR_BLEND.MUL)
				{
					if(StRenderer.getAlphaBlendType() == StRenderer.ALPHA_BLEND.MUL)
					{
						mat = new Material(m_normalMaterial_Do_Cx);
					}
					else
					{
						mat = new Material(m_alphaAddMaterial_Do_Cx);
					}
				}
				else
				{
					if(StRenderer.getAlphaBlendType() == StRenderer.ALPHA_BLEND.MUL)
					{
						mat = new Material(m_colorAddMaterial_Do_Cx);
					}
					else
					{
						mat = new Material(m_colorAlphaAddMaterial_Do_Cx);
					}
				}
			}
		}
		else
		{
			if(StRenderer.getCullingFlag())
			{
				if(StRenderer.getBlendType() == StRenderer.COLOR_BLEND.MUL)
				{
					if(StRenderer.getAlphaBlendType() == StRenderer.ALPHA_BLEND.MUL)
					{
						mat = new Material(m_normalMaterial_Dx_Co);
					}
					else
					{
						mat = new Material(m_alphaAddMaterial_Dx_Co);
					}
				}
				else
				{
					if(StRenderer.getAlphaBlendType() == StRenderer.ALPHA_BLEND.MUL)
					{
						mat = new Material(m_colorAddMaterial_Dx_Co);
					}
					else
					{
						mat = new Material(m_colorAlphaAddMaterial_Dx_Co);
					}
				}
			}
			else
			{
				if(StRenderer.getBlendType() == StRenderer.COLOR_BLEND.MUL)
				{
					if(StRenderer.getAlphaBlendType() == StRenderer.ALPHA_BLEND.MUL)
					{
						mat = new Material(m_normalMaterial_Dx_Cx);
					}
					else
					{
						mat = new Material(m_alphaAddMaterial_Dx_Cx);
					}
				}
				else
				{
					if(StRenderer.getAlphaBlendType() == StRenderer.ALPHA_BLEND.MUL)
					{
						mat = new Material(m_colorAddMaterial_Dx_Cx);
					}
					else
					{
						mat = new Material(m_colorAlphaAddMaterial_Dx_Cx);
					}
				}
			}
		}
		
		StTextureInfo texInfo = getTextureInfo(filename);
		
		mat.mainTexture = texInfo.m_tex;
		
		StMaterialInfo info = new StMaterialInfo();
		info.m_texPath = path;
		info.m_material = mat;
		info.m_depthFlag = StRenderer.getDepthFlag();
		info.m_cullingFlag = StRenderer.getCullingFlag();
		info.m_blendType = StRenderer.getBlendType();
		// Stored so that later calls of this method can match on alpha blend type.
		info.m_alphaBlendType = StRenderer.getAlphaBlendType();
		info.m_registID = getMaterialRegistID();
		
		m_materialList.Add(info);
		texInfo.m_matList.Add(info);
		
		m_currentMaterialInfo = info;
		return info;
	}

	/**
	 * 現在のマテリアルリセット
	 */
	public static void resetCurrent()
	{
		// Only the material cache is cleared; the texture cache stays as it is.
		m_currentMaterialInfo = null;
	}


	public static void deleteMaterial(StMaterialInfo info)
	{
		// Removes the first reference to this record from m_materialList; this call does not
		// destroy the Material object itself.
		m_materialList.Remove(info);
	}

	/**
	 * フォント用マテリアル取得
	 */
	public static Material getFontMaterial()
	{
		// Chooses by depth and culling only; blend type plays no part for font materials.
		if(StRenderer.getDepthFlag())
		{
			if(StRenderer.getCullingFlag())
			{
				return m_fontMaterial_Do_Co;
			}
			else
			{
				return m_fontMaterial_Do_Cx;
			}
		}
		else
		{
			if(StRenderer.getCullingFlag())
			{
				return m_fontMaterial_Dx_Co;
			}
			else
			{
				return m_fontMaterial_Dx_Cx;
			}
		}
	}

	/**
	 * フォント用マテリアル取得
	 */
	public static StMaterialInfo getFontMaterialInfo()
	{
		// Returns the fixed records built in init, so their registry IDs stay the same for every
		// call.
		if(StRenderer.getDepthFlag())
		{
			if(StRenderer.getCullingFlag())
			{
				return m_fontMaterialInfo_Do_Co;
			}
			else
			{
				return m_fontMaterialInfo_Do_Cx;
			}
		}
		else
		{
			if(StRenderer.getCullingFlag())
			{
				return m_fontMaterialInfo_Dx_Co;
			}
			else
			{
				return m_fontMaterialInfo_Dx_Cx;
			}
		}
	}

	/**
	*	テクスチャ登録
	*/
	public static void addTexture(string filename,Texture tex)
	{
		// Only the general list is checked for a duplicate. If the path is already there, the
		// given texture is ignored and the first one kept; the current resource group and the
		// always list are not used.
		for(int i=0;i<m_texList.Count;i++)
		{
			if(m_texList[i].m_texPath == filename)
			{
				return;
			}
		}
		
		StTextureInfo info = new StTextureInfo();
		info.m_texPath = filename;
		info.m_tex = tex;
		m_texList.Add(info);
	}

	/**
	 *	テクスチャ登録(常に保持)
	 */
	public static void addTextureAlways(string filename)
	{
		string path = filename;
		for(int i=0;i<m_texListAlways.Count;i++)
		{
			if(m_texListAlways[i].m_texPath == path)
			{
				return;
			}
		}
		
		Texture tex = null;
		// Source order is local, then packed file, otherwise Resources; unlike getTextureInfo,
		// there is no asset bundle branch here.
		if(m_localFlag)
		{
			tex = ResourceManager.getLocalTextureData(filename,true,true);
		}
		else if(m_outsideFlag)
		{
			tex = FilePackerManager.getTextureData(filename);
		}
		else
		{
			// ChangeExtension with null strips the extension, as Resources.Load expects:
			// "ui/icon.png" becomes "ui/icon".
			tex = Resources.Load(Path.ChangeExtension(path,null),typeof(Texture)) as Texture;
		}
		StTextureInfo info = new StTextureInfo();
		info.m_texPath = path;
		info.m_tex = tex;
		m_texListAlways.Add(info);
	}

	/**
	 * テクスチャ情報取得
	 */
	public static StTextureInfo getTextureInfo(string filename)
	{
		// Search order decides which entry wins when a path is stored in more than one place: the
		// one-entry cache, the always list, the general list, then each group in list order.
		if((m_currentTextureInfo != null) && (m_currentTextureInfo.m_texPath == filename))
		{
			return m_currentTextureInfo;
		}

		string path = filename;

		// 常駐分
		for(int i=0;i<m_texListAlways.Count;i++)
		{
			if(m_texListAlways[i].m_texPath == path)
			{
				m_currentTextureInfo = m_texListAlways[i];
				return m_texListAlways[i];
			}
		}

		for(int i=0;i<m_texList.Count;i++)
		{
			if(m_texList[i].m_texPath == path)
			{
				m_currentTextureInfo = m_texList[i];
				return m_texList[i];
			}
		}

		for(int i=0;i<m_resourceGroup.Count;i++)
		{
			for(int j=0;j<m_resourceGroup[i].m_texList.Count;j++)
			{
				if(m_resourceGroup[i].m_texList[j].m_texPath == path)
				{
					m_currentTextureInfo = m_resourceGroup[i].m_texList[j];
					return m_resourceGroup[i].m_texList[j];
				}
			}
		}

		Texture tex = null;

		// Loading priority is local, then asset bundle, then packed file, otherwise Resources;
		// only the first flag that is set counts.
		if(m_localFlag)
		{
			tex = ResourceManager.getLocalTextureData(filename,true,true);
		}
		else if (m_assetsBuldleFlag)
		{
			tex = AssetsBundleManager.getTexture(filename);
		}
		else if(m_outsideFlag)
		{
			tex = FilePackerManager.getTextureData(filename);
		}
		else
		{
			tex = Resources.Load(Path.ChangeExtension(path,null),typeof(Texture)) as Texture;
		}
		
		// If the loader returns null, the entry is still stored with a null texture, so later
		// lookups return that entry instead of loading again.
		StTextureInfo info = new StTextureInfo();
		info.m_texPath = path;
		info.m_tex = tex;
	
		// When the current key names an existing group, the entry goes into that group and the
		// method returns before the cache is updated; if no group has that key, it falls through
		// to the general list.
		if(m_currentResGroup != null)
		{
			for(int i=0;i<m_resourceGroup.Count;i++)
			{
				if(m_resourceGroup[i].m_key == m_currentResGroup)
				{
					m_resourceGroup[i].m_texList.Add(info);
					return info;
				}
			}
		}
		
		m_texList.Add(info);
		m_currentTextureInfo = info;
		return info;
	}

	/**
	 *	テクスチャ取得
	 */
	public static Texture getTexture(string filename)
	{
		// The null check guards the record returned by getTextureInfo; its m_tex can still be
		// null.
		StTextureInfo info = getTextureInfo(filename);
		if(info != null)
		{
			return info.m_tex;
		}
		
		return null;
	}

	/**
	 * テクスチャ存在チェック
	 */
	public static bool checkTexture(string filename)
	{
		// Same search order as getTextureInfo, but it never loads anything and ignores the cache,
		// so calling it changes no state.
		string path = filename;
		for(int i=0;i<m_texListAlways.Count;i++)
		{
			if(m_texListAlways[i].m_texPath == path)
			{
				return true;
			}
		}
		
		for(int i=0;i<m_texList.Count;i++)
		{
			if(m_texList[i].m_texPath == path)
			{
				return true;
			}
		}
		
		for(int i=0;i<m_resourceGroup.Count;i++)
		{
			for(int j=0;j<m_resourceGroup[i].m_texList.Count;j++)
			{
				if(m_resourceGroup[i].m_texList[j].m_texPath == path)
				{
					return true;
				}
			}
		}

		return false;
	}

	/**
	 * Ssaを常駐リストに追加
	 */
	public static void addSsaAlways(string path)
	{
		// The duplicate check covers only the always list, so a path already held in the general
		// list or a group is loaded a second time here.
		for(int i=0;i<m_ssaListAlways.Count;i++)
		{
			if(m_ssaListAlways[i].m_ssaPath == path)
			{
				return;
			}
		}
		
		SpriteStudioAnime ssa = new SpriteStudioAnime();
		// Animations have no asset bundle branch: local bytes first, then packed bytes, otherwise
		// load is given the path itself.
		if(m_localFlag)
		{
			ssa.load(ResourceManager.getLocalByteData(path));
		}
		else if(m_outsideFlag)
		{
			ssa.load(FilePackerManager.getBytes(path));
		}
		else
		{
			ssa.load(path);
		}
		
		StSsaInfo info = new StSsaInfo();
		info.m_ssaPath = path;
		info.m_ssa = ssa;
		m_ssaListAlways.Add(info);
	}

	/**
	 * Ssa取得
	 */
	public static SpriteStudioAnime getSsa(string path)
	{
		// There is no one-entry cache for animations, so every call scans the always, general and
		// group lists in that order.
		for(int i=0;i<m_ssaListAlways.Count;i++)
		{
			if(m_ssaListAlways[i].m_ssaPath == path)
			{
				return m_ssaListAlways[i].m_ssa;
			}
		}
		
		for(int i=0;i<m_ssaList.Count;i++)
		{
			if(m_ssaList[i].m_ssaPath == path)
			{
				return m_ssaList[i].m_ssa;
			}
		}
		
		for(int i=0;i<m_resourceGroup.Count;i++)
		{
			for(int j=0;j<m_resourceGroup[i].m_ssaList.Count;j++)
			{
				if(m_resourceGroup[i].m_ssaList[j].m_ssaPath == path)
				{
					return m_resourceGroup[i].m_ssaList[j].m_ssa;
				}
			}
		}
		
		SpriteStudioAnime ssa = new SpriteStudioAnime();
		if(m_localFlag)
		{
			ssa.load(ResourceManager.getLocalByteData(path));
		}
		else if(m_outsideFlag)
		{
			ssa.load(FilePackerManager.getBytes(path));
		}
		else
		{
			ssa.load(path);
		}
		
		StSsaInfo info = new StSsaInfo();
		info.m_ssaPath = path;
		info.m_ssa = ssa;
		
		// Same filing rule as textures: into the current group when that key exists, otherwise
		// into the general list.
		if(m_currentResGroup != null)
		{
			for(int i=0;i<m_resourceGroup.Count;i++)
			{
				if(m_resourceGroup[i].m_key == m_currentResGroup)
				{
					m_resourceGroup[i].m_ssaList.Add(info);
					return ssa;
				}
			}
		}

		m_ssaList.Add(info);
		
		return ssa;
	}

	/**
	 * Ssa5を常駐リストに追加
	 */
	public static void addSs5Always(string path)
	{
		// Same duplicate rule as addSsaAlways: only the always list is checked.
		for(int i=0;i<m_ssa5ListAlways.Count;i++)
		{
			if(m_ssa5ListAlways[i].m_ssaPath == path)
			{
				return;
			}
		}
		
		SS5Anime ssa = new SS5Anime();
		if(m_localFlag)
		{
			ssa.load(ResourceManager.getLocalByteData(path));
		}
		else if(m_outsideFlag)
		{
			ssa.load(FilePackerManager.getBytes(path));
		}
		else
		{
			ssa.load(path);
		}

		StSsa5Info info = new StSsa5Info();
		info.m_ssaPath = path;
		info.m_ssa = ssa;
		m_ssa5ListAlways.Add(info);
	}
	
	/**
	 * Ssa5を取得
	 */
	public static SS5Anime getSsa5(string path)
	{
		// Same search order as getSsa, applied to the SS5 lists.
		for(int i=0;i<m_ssa5ListAlways.Count;i++)
		{
			if(m_ssa5ListAlways[i].m_ssaPath == path)
			{
				return m_ssa5ListAlways[i].m_ssa;
			}
		}
		
		for(int i=0;i<m_ssa5List.Count;i++)
		{
			if(m_ssa5List[i].m_ssaPath == path)
			{
				return m_ssa5List[i].m_ssa;
			}
		}
		
		for(int i=0;i<m_resourceGroup.Count;i++)
		{
			for(int j=0;j<m_resourceGroup[i].m_ssa5List.Count;j++)
			{
				if(m_resourceGroup[i].m_ssa5List[j].m_ssaPath == path)
				{
					return m_resourceGroup[i].m_ssa5List[j].m_ssa;
				}
			}
		}
		
		// Same source order as the SSA path: local bytes, then packed bytes, otherwise the path
		// itself.
		SS5Anime ssa = new SS5Anime();
		if(m_localFlag)
		{
			ssa.load(ResourceManager.getLocalByteData(path));
		}
		else if(m_outsideFlag)
		{
			ssa.load(FilePackerManager.getBytes(path));
		}
		else
		{
			ssa.load(path);
		}

		StSsa5Info info = new StSsa5Info();
		info.m_ssaPath = path;
		info.m_ssa = ssa;
		
		// Same filing rule as getSsa: into the current group when that key exists, otherwise into
		// the general list.
		if(m_currentResGroup != null)
		{
			for(int i=0;i<m_resourceGroup.Count;i++)
			{
				if(m_resourceGroup[i].m_key == m_currentResGroup)
				{
					m_resourceGroup[i].m_ssa5List.Add(info);
					return ssa;
				}
			}
		}
		
		m_ssa5List.Add(info);
		return ssa;
	}
	

	/**
	 * マテリアルの破棄
	 */
	public static void destroyMaterial(string filename)
	{
		// Removes only the first record with this texture path, whatever its depth, culling or
		// blend state; other variants of the same texture stay registered.
		string path = filename;
		for(int i=0;i<m_materialList.Count;i++)
		{
			if(m_materialList[i].m_texPath == path)
			{
				m_materialList.Remove(m_materialList[i]);
				return;
			}
		}
	}

	/**
	 * テクスチャの破棄
	 */
	public static void destroyTexture(string filename)
	{
		// Searches only the general list, so always-list and group entries are untouched. The
		// texture's materials leave m_materialList before the texture entry itself is removed.
		string path = filename;
		for(int i=0;i<m_texList.Count;i++)
		{
			if(m_texList[i].m_texPath == path)
			{
				for(int j=0;j<m_texList[i].m_matList.Count;j++)
				{
					deleteMaterial(m_texList[i].m_matList[j]);
				}

				m_texList.Remove(m_texList[i]);
				return;
			}
		}
	}

	/**
	 * リソースグループからも消す
	 */
	public static void destroyTextureResGroup(string filename)
	{
		// Works only on the current group; when no group is current, nothing happens.
		string path = filename;
		if(m_currentResGroup != null)
		{
			for(int i=0;i<m_resourceGroup.Count;i++)
			{
				if(m_resourceGroup[i].m_key == m_currentResGroup)
				{
					for(int j=0;j<m_resourceGroup[i].m_texList.Count;j++)
					{
						if(m_resourceGroup[i].m_texList[j].m_texPath == path)
						{
							for(int k=0;k<m_resourceGroup[i].m_texList[j].m_matList.Count;k++)
							{
								deleteMaterial(m_resourceGroup[i].m_texList[j].m_matList[k]);
							}

							m_resourceGroup[i].m_texList.Remove(m_resourceGroup[i].m_texList[j]);
							return;
						}
					}
				}
			}
		}
	}
		
	/**
	 * Ssaを破棄する
	 */
	public static void destroySsa(string path)
	{
		// Searches only the general SSA list; always-list and group entries are kept.
		for(int i=0;i<m_ssaList.Count;i++)
		{
			if(m_ssaList[i].m_ssaPath == path)
			{
				m_ssaList.Remove(m_ssaList[i]);
				return;
			}
		}
	}

	/**
	 * Ssa5を破棄する
	 */
	public static void destroySsa5(string path)
	{
		// Searches only the general SS5 list; always-list and group entries are kept.
		for(int i=0;i<m_ssa5List.Count;i++)
		{
			if(m_ssa5List[i].m_ssaPath == path)
			{
				m_ssa5List.Remove(m_ssa5List[i]);
				return;
			}
		}
	}

	/**
	 * リソースグループからSsa5を破棄する
	 */
	public static void destroySsa5ResGroup(string filename)
	{
		// Works only on the current group's SS5 list; when no group is current, nothing happens.
		string path = filename;
		if(m_currentResGroup != null)
		{
			for(int i=0;i<m_resourceGroup.Count;i++)
			{
				if(m_resourceGroup[i].m_key == m_currentResGroup)
				{
					for(int j=0;j<m_resourceGroup[i].m_ssa5List.Count;j++)
					{
						if(m_resourceGroup[i].m_ssa5List[j].m_ssaPath == path)
						{
							m_resourceGroup[i].m_ssa5List.Remove(m_resourceGroup[i].m_ssa5List[j]);
							return;
						}
					}
				}
			}
		}
	}

	/**
	 *	すべてクリア
	 */
	public static void clearAll()
	{
		// Resource groups and always lists are kept, and Resources.UnloadUnusedAssets frees only
		// assets nothing references, so textures still held there stay loaded.
		m_materialList.Clear();
		m_texList.Clear();
		m_ssaList.Clear();
		m_ssa5List.Clear();
		m_currentTextureInfo = null;
		m_currentMaterialInfo = null;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/**
	*	ステータス取得
	*/
	public static ASYNC_STATE getAsyncState()
	{
		return m_asyncState;
	}
	
	/**
	*	ステータスを処理中に変更
	*/
	public static void changeAcyncStateExec()
	{
		// Sets EXEC whatever the current state is.
		m_asyncState = ASYNC_STATE.EXEC;
	}

	/**
	*	非同期ロード用エリアリセット
	*/
	public static void resetAsyncStateTexture()
	{
		// Drops queued requests that asyncLoad has not reached yet; their m_flag stays false.
		m_asyncState = ASYNC_STATE.WAIT;
		m_asyncTexList.Clear();
		m_asyncSs5List.Clear();
	}
	
	/**
	*	非同期ロード予約 Texture
	*/
	public static void addAsyncLoadTexture(StAsyncTextureInfo info)
	{
		// Only WAIT moves to START_ORDER, so adding while in EXEC or FINISH queues the item
		// without changing the state.
		m_asyncTexList.Add(info);
		if(m_asyncState == ASYNC_STATE.WAIT)
		{
			m_asyncState = ASYNC_STATE.START_ORDER;
		}
	}
	
	/**
	*	非同期ロード予約 Texture
	*/
	public static void addAsyncLoadTexture(string path)
	{
		// Wraps the path in a fresh request; callers who need the result back use the overload
		// that takes their own request object.
		StAsyncTextureInfo info = new StAsyncTextureInfo();
		info.m_texPath = path;
		
		m_asyncTexList.Add(info);
		if(m_asyncState == ASYNC_STATE.WAIT)
		{
			m_asyncState = ASYNC_STATE.START_ORDER;
		}
	}
	
	/**
	*	非同期ロード予約 Ss5
	*/
	public static void addAsyncLoadSs5(StAsyncSs5Info info)
	{
		m_asyncSs5List.Add(info);
		if(m_asyncState == ASYNC_STATE.WAIT)
		{
			m_asyncState = ASYNC_STATE.START_ORDER;
		}
	}
	
	/**
	*	非同期ロード予約 Ss5
	*/
	public static void addAsyncLoadSs5(string path)
	{
		StAsyncSs5Info info = new StAsyncSs5Info();
		info.m_ssaPath = path;
		
		m_asyncSs5List.Add(info);
		if(m_asyncState == ASYNC_STATE.WAIT)
		{
			m_asyncState = ASYNC_STATE.START_ORDER;
		}
	}
	
	/**
	*	非同期ロード開始
	*/
	public static void asyncLoad()
	{
		// Each call handles at most one texture request and one SS5 request, loading them
		// synchronously through getTexture and getSsa5. For example, three textures and one SS5
		// queued take three calls to drain and a fourth to set FINISH.
		if(m_asyncTexList.Count <= 0 && m_asyncSs5List.Count <= 0)
		{
			m_asyncState = ASYNC_STATE.FINISH;
			return;
		}
		
		if(m_asyncTexList.Count > 0)
		{
			m_asyncTexList[0].m_tex = getTexture(m_asyncTexList[0].m_texPath);
			// m_flag tells the holder of the request object that m_tex has been filled in; the
			// object leaves the queue, but the caller still holds its reference.
			m_asyncTexList[0].m_flag = true;
			m_asyncTexList.RemoveAt(0);
		}

		if(m_asyncSs5List.Count > 0)
		{
			m_asyncSs5List[0].m_ssa = getSsa5(m_asyncSs5List[0].m_ssaPath);
			m_asyncSs5List[0].m_flag = true;
			m_asyncSs5List.RemoveAt(0);
		}
	}

	/**
	 * リストの確認
	 */
	public static void debugShowBindList()
	{
		// Logs texture paths only: the always list, the general list, then each group under its
		// key.
		DebugLog.Log("Tex : Always --------------");
		for(int i=0;i<m_texListAlways.Count;i++)
		{
			DebugLog.Log(m_texListAlways[i].m_texPath);
		}
		DebugLog.Log("Tex : Normal --------------");
		for(int i=0;i<m_texList.Count;i++)
		{
			DebugLog.Log(m_texList[i].m_texPath);
		}
		
		for(int i=0;i<m_resourceGroup.Count;i++)
		{
			DebugLog.Log("Tex : Group --------------" + m_resourceGroup[i].m_key);
			for(int j=0;j<m_resourceGroup[i].m_texList.Count;j++)
			{
				DebugLog.Log(m_resourceGroup[i].m_texList[j].m_texPath);
			}
		}
	}
}
