/*
	 * 説明	: フレンドデータの入力
	 * 作成日	: 2014/12/11
	 */
using System.Collections.Generic;

using UnityEngine;

//////////////////////////////////////////////////////////////////////
// ユーザー情報
//////////////////////////////////////////////////////////////////////
public class FriendUAObj : BaseObj {

	/// <summary>
	/// One icon for each occupied cell of the 3x3 grid built in setup.
	/// </summary>
	protected List<SS5AnimeObj> m_uaIconObj = new List<SS5AnimeObj>();

	public FriendUAObj(){}

	public override void init(){}

	public override void exec(){
		this.calcMatrix();
		for( int i = 0; i < m_uaIconObj.Count; i++ ){
			m_uaIconObj[i].exec();
		}
	}

	public override void draw(){
		for( int i = 0; i < m_uaIconObj.Count; i++ ){
			m_uaIconObj[i].draw();
		}
	}

	public override void exit(){
		base.exit();
	}

	public void setup( List<UserAbilitySetData> ualist ){
		if( ualist == null ){
			return;
		}

		// Grid cells are in row-major order: index 0 is top-left, 4 is the centre and 8 is
		// bottom-right.
		Vector2[] iconPoss = new Vector2[9]
		{
			new Vector2( -31f, 31f ),
			new Vector2( 0.0f, 31f ),
			new Vector2( 31f, 31f ),
			new Vector2( -31f, 0f ),
			new Vector2( 0.0f, 0f ),
			new Vector2( 31f, 0f ),
			new Vector2( -31f, -30f ),
			new Vector2( 0.0f, -30f ),
			new Vector2( 31f, -30f )
		};


		// -1 marks an empty cell; those cells get no icon.
		int[] icons = new int[9];
		for(int i = 0; i < 9; i++ ){
			icons[i] = -1;
		}

		int offset = 0;
		int limit = 0;

		UserAbilityData uaData = null;

		//すべての位置にデータを配置。上書きしている場合
		for( int i = 0; i < ualist.Count; i++){
			// Entries whose ID has no database record are skipped.
			uaData = DatabaseManager.getUserAbilityData(ualist[i].m_id);
			if( uaData == null ){
				continue;
			}
			// A shape cell j lands at j + m_place - 1, and results outside 0–8 are dropped. For
			// example, with m_place 3 the offset is 2, so shape cell 1 goes to cell 3.
			offset = ualist[i].m_place - 1 ;

			for(int j = 0; j < 9; j++ ){
				if( uaData.m_shape[j] != 0 ){
					limit = j + offset;
					if(limit < 0 ){
						continue;
					}
					if(limit >= 9 ){
						continue;
					}

					// A later list entry overwrites an earlier one in the same cell.
					icons[limit] = uaData.m_target;
				}
			}
		}

		SS5AnimeObj ss5 = null;
		for( int i = 0; i < 9; i++ ){
			if( icons[i] == -1 ){
				continue;
			}
			ss5 = new SS5AnimeObj();
			ss5.load( "Graphics/UI/anim/userability.bytes" );
			// The sequence frame is target minus 1, so target 1 shows frame 0.
			ss5.changeSeq2( 7,	icons[i] - 1, false );
			ss5.setTransXYZ( iconPoss[i].x, iconPoss[i].y, 0f );

			ss5.setParentObj( this );
			m_uaIconObj.Add( ss5 );
		}
	}
}
