/**
*テクスチャ情報管理クラス
*/
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings for one material made from a texture, kept in StTextureInfo.m_matList.
/// </summary>
public class StMaterialInfo
{
	/**
	メンバ変数
	 */
	public string m_texPath;                        /**<テクスチャパス*/
	public Material m_material;                     /**<マテリアル*/
	public bool m_depthFlag;                        /**<深度値情報（マテリアル取得で使用）*/
	public bool m_cullingFlag;                      /**<カメラだすかどうか*/
	public StRenderer.COLOR_BLEND m_blendType;      /**<ブレンド種別(加算、乗算等)*/
	public StRenderer.ALPHA_BLEND m_alphaBlendType; /**<コントロールノードがポストマルチインポートアルファーかどうか*/
	public int m_registID = -1;             /**<ビルド用レジストID*/
}


/// <summary>
/// Holds one texture, its optional atlas data and the materials made from it.
/// </summary>
public class StTextureInfo
{
	/**
	メンバ変数
	 */
	public string m_texPath;                        /**<テクスチャ*/
	public Texture m_tex;                           /**<テクスチャ実体*/
	public AtlasInfo m_atlasInfo = null;            /**<アトラス情報*/


	public List<StMaterialInfo> m_matList = new List<StMaterialInfo>(); /**<マテリアルリスト*/

    /** ロード済みかどうかのチェック */
    public bool isLoaded()
    {
        // Loaded means only that m_tex is set; m_atlasInfo and m_matList are not checked.
        if(m_tex == null)
        {
            return false;
        }
        return true;
    }
}
