/*
 * Loads a texture through Resources.Load. The extension is stripped from the path because
 * Resources paths take none, and null comes back when nothing matching a Texture is found.
 */
using System.IO;
using UnityEngine;

//====================================================================================
// アセットバンドル管理
// バンドルは持たないので Resources から読む
//====================================================================================
public class AssetsBundleManager
{
	// テクスチャ取得
	public static Texture getTexture( string path )
	{
		return Resources.Load( Path.ChangeExtension( path, null ), typeof(Texture) ) as Texture;
	}
}
