// Stand-in for the game's asset bundle manager: no bundle is ever loaded, so art comes from Resources (placeholders).
using System.IO;
using UnityEngine;

//====================================================================================
// アセットバンドル管理
//====================================================================================
public class AssetsBundleManager
{
	// テクスチャ取得
	public static Texture getTexture( string path )
	{
		return Resources.Load( Path.ChangeExtension( path, null ), typeof(Texture) ) as Texture;
	}
}
