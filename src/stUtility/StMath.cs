/*
 * Static 2D geometry helpers built on Unity types. They fill 4x4 matrices for translation, scale
 * and Z rotation by hand, convert between angles and direction vectors, and test overlaps between
 * points, rectangles, circles, triangles and line segments. Angles go in and come out in degrees.
 * Several rectangle tests share steps: checkIntersectRect, checkIntersectRectP and checkRectInRect
 * first use checkRect to reject a rectangle whose four edges are all zero. checkRectInRect tests
 * corners with checkPointInRect, and checkIntersectLineAndRect runs checkIntersectLineAndLine
 * against each edge.
 */
using UnityEngine;

public class StMath
{
    public StMath() {

    }

    /// <summary>
    /// 大きさ
    /// </summary>
    /// <param name="a">値</param>
    public static float abs( float a ) {
        return Mathf.Abs( a );
    }

    /// <summary>
    /// 乱数
    /// </summary>
    /// <param name="min">乱数下限</param>
    /// <param name="max">乱数上限</param>
    public static int random( int min, int max ) {
        return UnityEngine.Random.Range( min, max );
    }

    /// <summary>
    /// 乱数
    /// </summary>
    /// <param name="min">乱数下限</param>
    /// <param name="max">乱数上限</param>
    public static float random( float min, float max ) {
        return UnityEngine.Random.Range( min, max );
    }

    /// <summary>
    /// マトリックス
    /// </summary>
    public static Matrix4x4 matrixIdentity() {
        Matrix4x4 mat;
        mat.m00 = 1;
        mat.m10 = 0;
        mat.m20 = 0;
        mat.m30 = 0;
        mat.m01 = 0;
        mat.m11 = 1;
        mat.m21 = 0;
        mat.m31 = 0;
        mat.m02 = 0;
        mat.m12 = 0;
        mat.m22 = 1;
        mat.m32 = 0;
        mat.m03 = 0;
        mat.m13 = 0;
        mat.m23 = 0;
        mat.m33 = 1;

        return mat;
    }

    /// <summary>
    /// ベクトルと 44行列の乗算
    /// </summary>
    /// <param name="">ベクトルと変換行列</param>
    public static Vector3 multiplyVec3xMat44( Vector3 vec, Matrix4x4 mtx ) {
        Vector3 ret;

        ret.x = vec.x * mtx.m00 + vec.y * mtx.m01 + vec.z * mtx.m02 + 1 * mtx.m03;
        ret.y = vec.x * mtx.m10 + vec.y * mtx.m11 + vec.z * mtx.m12 + 1 * mtx.m13;
        // z takes only the z scale and z offset. m20 and m21 are zero in every matrix this class
        // builds.
        ret.z = vec.z * mtx.m22 + mtx.m23;
        return ret;
    }

    /// <summary>
    /// 44行列を作る
    /// </summary>
    public static Matrix4x4 createMat44T( Vector3 trans ) {
        Matrix4x4 ret;
        ret.m00 = 1;
        ret.m10 = 0;
        ret.m20 = 0;
        ret.m30 = 0;
        ret.m01 = 0;
        ret.m11 = 1;
        ret.m21 = 0;
        ret.m31 = 0;
        ret.m02 = 0;
        ret.m12 = 0;
        ret.m22 = 1;
        ret.m32 = 0;
        ret.m03 = trans.x;
        ret.m13 = trans.y;
        ret.m23 = trans.z;
        ret.m33 = 1;
        return ret;
    }

    /// <summary>
    /// 44行列を作る
    /// </summary>
    public static Matrix4x4 createMat44S( Vector3 scale ) {
        Matrix4x4 ret;
        ret.m00 = scale.x;
        ret.m10 = 0;
        ret.m20 = 0;
        ret.m30 = 0;
        ret.m01 = 0;
        ret.m11 = scale.y;
        ret.m21 = 0;
        ret.m31 = 0;
        ret.m02 = 0;
        ret.m12 = 0;
        ret.m22 = scale.z;
        ret.m32 = 0;
        ret.m03 = 0;
        ret.m13 = 0;
        ret.m23 = 0;
        ret.m33 = 1;
        return ret;
    }

    /// <summary>
    /// Z軸回転
    /// </summary>
    public static Matrix4x4 createMat44RZ( float angZ ) {
        Matrix4x4 m;
        m.m00 = Mathf.Cos( -angZ * Mathf.Deg2Rad );
        m.m10 = -Mathf.Sin( -angZ * Mathf.Deg2Rad );
        m.m20 = 0;
        m.m30 = 0;
        m.m01 = Mathf.Sin( -angZ * Mathf.Deg2Rad );
        m.m11 = Mathf.Cos( -angZ * Mathf.Deg2Rad );
        m.m21 = 0;
        m.m31 = 0;
        m.m02 = 0;
        m.m12 = 0;
        m.m22 = 1;
        m.m32 = 0;
        m.m03 = 0;
        m.m13 = 0;
        m.m23 = 0;
        m.m33 = 1;

        return m;
    }

    /// <summary>
    /// 44行列を作る
    /// </summary>
    public static Matrix4x4 createMat44TS( Vector3 trans, Vector3 scale ) {
        Matrix4x4 mat;
        mat.m00 = scale.x;
        mat.m10 = 0;
        mat.m20 = 0;
        mat.m30 = 0;
        mat.m01 = 0;
        mat.m11 = scale.y;
        mat.m21 = 0;
        mat.m31 = 0;
        mat.m02 = 0;
        mat.m12 = 0;
        mat.m22 = scale.z;
        mat.m32 = 0;
        mat.m03 = trans.x;
        mat.m13 = trans.y;
        mat.m23 = trans.z;
        mat.m33 = 1;
        return mat;
    }

    /// <summary>
    /// 回転のない行列の乗算
    /// </summary>
    public static Matrix4x4 multiplyMat44TS( Matrix4x4 mat0, Matrix4x4 mat1 ) {
        Matrix4x4 mat;

        mat.m00 = mat0.m00 * mat1.m00;
        mat.m10 = 0;
        mat.m20 = 0;
        mat.m30 = 0;
        mat.m01 = 0;
        mat.m11 = mat0.m11 * mat1.m11;
        mat.m21 = 0;
        mat.m31 = 0;
        mat.m02 = 0;
        mat.m12 = 0;
        mat.m22 = 1;
        mat.m32 = 0;
        mat.m03 = mat0.m03 + mat1.m03;
        mat.m13 = mat0.m13 + mat1.m13;
        mat.m23 = mat0.m23 + mat1.m23;
        mat.m33 = 1;
        return mat;
    }

    /// <summary>
    /// 2Dベクトルクラス Magnit
    /// </summary>
    /// <param name="v">StVector2ベクトル</param>
    public static float vec2Mag( Vector2 v ) {
        return Mathf.Sqrt( v.x * v.x + v.y * v.y );
    }

    /// <summary>
    /// 2Dベクトルクラス 距離
    /// </summary>
    /// <param name="v">StVector2ベクトル</param>
    public static float vec2Distance( Vector2 v0, Vector2 v1 ) {
        Vector2 v = new Vector2( v0.x, v0.y );
        v -= v1;
        return vec2Mag( v );
    }

    /// <summary>
    /// 2D変換から回転取得
    /// </summary>
    /// <param name="">ベクトル</param>
    public static float getAngle2D( Vector3 vec ) {
        Vector3 v = new Vector3( vec.x, vec.y, 0 );
        Vector3 vu = new Vector3( 0.0f, 1.0f, 0 );
        if( v.x != 0 || v.y != 0 ){
            v.Normalize();
        }

        float dot = Vector3.Dot( v, vu );
        float ang = Mathf.Acos( dot ) * Mathf.Rad2Deg;

        if( v.x > 0.0f ) {
            ang = 360f - ang;
        }

        // Keeps the result in the range [0, 360).
        if( ang >= 360 ) { 
            ang -= 360;
        }else if( ang < 0 ){
            ang += 360;
        }

        return ang;
    }

    /// <summary>
    /// 2D変換から回転取得
    /// </summary>
    /// <param name="">ベクトル</param>
    public static float getAngle2DU( Vector2 vec ) {

        Vector3 v = new Vector3( vec.x, vec.y, 0 );

        Vector3 vu = new Vector3( 0.0f, -1.0f, 0 );
        if( v.x != 0 || v.y != 0 ) {
            v.Normalize();
        }

        float dot = Vector3.Dot( v, vu );
        float ang = Mathf.Acos( dot ) * Mathf.Rad2Deg;

        if( v.x > 0.0f ) {
            ang = 360.0f - ang;
        }

        if( ang >= 360 ) {
            ang -= 360;
        }
        else if( ang < 0 ) {
            ang += 360;
        }

        ang = 360.0f - ang;

        return ang;
    }

    /// <summary>
    /// 角度から、ベクトル
    /// </summary>
    public static Vector3 getAngleVec( float ang ) {
        Vector3 v = new Vector3( Mathf.Sin( ang * Mathf.Deg2Rad ), Mathf.Cos( ang * Mathf.Deg2Rad ), 0 );
        return v;
    }
    /// <summary>
    /// 角度から、ベクトル
    /// </summary>
    public static Vector3 getAngleVecU( float ang ) {
        Vector3 v = new Vector3( Mathf.Sin( ang * Mathf.Deg2Rad ), Mathf.Cos( ang * Mathf.Deg2Rad ), 0 );
        v.y = v.y * (-1);
        return v;
    }

    /// <summary>
    /// 回転更新
    /// </summary>
    public static Vector2 getRotateVec( Vector2 v, float ang ) {
        Vector2 vr;
        vr = new Vector2();

        float rad = ang * Mathf.Deg2Rad;

        vr.x = v.x * Mathf.Cos( rad ) - v.y * Mathf.Sin( rad );
        vr.y = v.x * Mathf.Sin( rad ) + v.y * Mathf.Cos( rad );
        return vr;
    }

    /// <summary>
    /// StRectチェック  ( すでに初期化されてる場合はTrue ). 横幅高さは無視
    /// </summary>
    /// <param name="">StRect矩形データ</param>
    public static bool checkRect( StRectF rect ) {
        if( rect.m_left != 0 || rect.m_top != 0 || rect.m_right != 0 || rect.m_bottom != 0 )    return true;
        return false;
    }

    /// <summary>
    /// 矩形と点の衝突
    /// </summary>
    /// <param name="">StVector2 点の座標</param>
    /// <param name="">StRect ・・・</param>
    public static bool checkPointInRect( Vector2 p, StRectF rect ) {
        if( p.x < rect.m_left )     return false;
        if( p.y < rect.m_top  )     return false;
        if( p.x > rect.m_right )    return false;
        if( p.y > rect.m_bottom )   return false;
        return true;
    }

    /// <summary>
    /// 矩形と点の衝突
    /// </summary>
    /// <param name="">StVector2 点の座標</param>
    /// <param name="">StRect ・・・</param>
    public static bool checkPointInRect( Vector3 p, StRectF rect ) {
        if( p.x < rect.m_left )     return false;
        if( p.y < rect.m_top  )     return false;
        if( p.x > rect.m_right )    return false;
        if( p.y > rect.m_bottom )   return false;
        return true;
    }

    /// <summary>
    /// 矩形と矩形が衝突しているか
    /// </summary>
    public static bool checkIntersectRect( StRectF rect1, StRectF rect2 ) {
        if( !checkRect( rect1 ) )   return false;
        if( !checkRect( rect2 ) )   return false;

        if( rect1.m_left   <= rect2.m_right && 
            rect1.m_top    <= rect2.m_bottom && 
            rect1.m_right  >= rect2.m_left && 
            rect1.m_bottom >= rect2.m_top ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 矩形と矩形が衝突しているか  縦平面ポリゴン用
    /// </summary>
    public static bool checkIntersectRectP( StRectF rect1, StRectF rect2 ) {
        if( !checkRect( rect1 ) )   return false;
        if( !checkRect( rect2 ) )   return false;

        if( rect1.m_left   <= rect2.m_right && 
            rect1.m_top    >= rect2.m_bottom && 
            rect1.m_right  >= rect2.m_left && 
            rect1.m_bottom <= rect2.m_top ) {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 矩形が矩形の中に入っているかチェック (4隅の場合で判定するので矩形が対象矩形より大きい場合などは判定されない)
    /// </summary>
    /// <param name="">判定矩形</param>
    /// <param name="">もう一個の矩形</param>
    public static bool checkRectInRect( StRectF rect1, StRectF rect2 ) {
        if( !checkRect( rect1 ) )   return false;
        if( !checkRect( rect2 ) )   return false;

        if( checkPointInRect( new Vector2( rect2.m_left, rect2.m_top ), rect1 ) && 
            checkPointInRect( new Vector2( rect2.m_left, rect2.m_bottom ), rect1 ) &&
            checkPointInRect( new Vector2( rect2.m_right, rect2.m_top ), rect1 ) &&
            checkPointInRect( new Vector2( rect2.m_right, rect2.m_bottom ), rect1 ) ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 円と円が当たっているかどうか
    /// </summary>
    /// <param name="">円Aの中心点</param>
    /// <param name="">円Aの半径</param>
    /// <param name="">円Bの中心点</param>
    /// <param name="">円Bの半径</param>
    public static bool checkIntersectCircle( Vector2 centerA, float radiusA,  Vector2 centerB, float radiusB ) {
        Vector2 vA = new Vector2( centerA.x, centerA.y );
        Vector2 vB = new Vector2( centerB.x, centerB.y );

        if( radiusA + radiusB  >= Vector2.Distance( vA, vB ) ) return true;
        return false;
    }

    /// <summary>
    /// 円と円が当たっているかどうか
    /// </summary>
    /// <param name="">円Aの中心点</param>
    /// <param name="">円Aの半径</param>
    /// <param name="">円Bの中心点</param>
    /// <param name="">円Bの半径</param>
    public static bool checkIntersectCircle( Vector3 centerA, float radiusA,  Vector3 centerB, float radiusB ) {
        Vector2 vA = new Vector2( centerA.x, centerA.y );
        Vector2 vB = new Vector2( centerB.x, centerB.y );

        if( radiusA + radiusB  >= Vector2.Distance( vA, vB ) ) return true;
        return false;
    }

    /// <summary>
    /// 円と四角形が重なっているかをチェック
    /// </summary>
    /// <param name="">円の中心点</param>
    /// <param name="">円の半径</param>
    public static bool checkIntersectCircleAndRect( Vector2 center, float radius, StRectF rect ) {
        Vector2 v = new Vector2( center.x, center.y );

        if( checkPointInRect( v, rect ) )                return true;

        // A point outside the rectangle cannot lie in both the vertical and the horizontal span,
        // so only one pair of side checks is needed. These tests are strict; boundary cases fall
        // through to the corner distances.
        if( rect.m_top < v.y && v.y < rect.m_bottom ) {
            if( rect.m_left - radius < v.x && v.x < rect.m_left )       return true;
            if( rect.m_right < v.x && v.x < rect.m_right + radius )     return true;
        }
        else if( rect.m_left < v.x && v.x < rect.m_right ) {
            if( rect.m_top - radius < v.y && v.y < rect.m_top )         return true;
            if( rect.m_bottom < v.y && v.y < rect.m_bottom + radius )   return true;
        }

        Vector2 vA = new Vector2( rect.m_left, rect.m_top );
        Vector2 vB = new Vector2( rect.m_right, rect.m_top );
        Vector2 vC = new Vector2( rect.m_left, rect.m_bottom );
        Vector2 vD = new Vector2( rect.m_right, rect.m_bottom );

        if( radius >= Vector2.Distance( v, vA ) )                       return true;
        if( radius >= Vector2.Distance( v, vB ) )                       return true;
        if( radius >= Vector2.Distance( v, vC ) )                       return true;
        if( radius >= Vector2.Distance( v, vD ) )                       return true;

        return false;
    }

    /// <summary>
    /// 円と四角形が重なっているかをチェック
    /// </summary>
    /// <param name="">円の中心点</param>
    /// <param name="">円の半径</param>
    public static bool checkIntersectCircleAndRect( Vector3 center, float radius, StRectF rect ) {
        Vector2 v = new Vector2( center.x, center.y );

        if( checkPointInRect( v, rect ) )                return true;

        if( rect.m_top < v.y && v.y < rect.m_bottom ) {
            if( rect.m_left - radius < v.x && v.x < rect.m_left )       return true;
            if( rect.m_right < v.x && v.x < rect.m_right + radius )     return true;
        }
        else if( rect.m_left < v.x && v.x < rect.m_right ) {
            if( rect.m_top - radius < v.y && v.y < rect.m_top )         return true;
            if( rect.m_bottom < v.y && v.y < rect.m_bottom + radius )   return true;
        }

        Vector2 vA = new Vector2( rect.m_left, rect.m_top );
        Vector2 vB = new Vector2( rect.m_right, rect.m_top );
        Vector2 vC = new Vector2( rect.m_left, rect.m_bottom );
        Vector2 vD = new Vector2( rect.m_right, rect.m_bottom );

        if( radius >= Vector2.Distance( v, vA ) )                       return true;
        if( radius >= Vector2.Distance( v, vB ) )                       return true;
        if( radius >= Vector2.Distance( v, vC ) )                       return true;
        if( radius >= Vector2.Distance( v, vD ) )                       return true;

        return false;
    }


    /// <summary>
    /// ３角形の中に点ハヒルかどうか
    /// </summary>
    /// <param name="">チェックしたい点</param>
    /// <param name="">3角形の３点データ</param>
    public static bool checkInTriangle( Vector3 h, Vector3[] pp ) {
        float cal0, cal1, cal2;
        Vector3 vA, vB;
        Vector3[] na = new Vector3[3];

        //内積で計算
        //内積x範囲の左右か
        vA = new Vector3( pp[1].x-pp[0].x, pp[1].y-pp[0].y, pp[1].z-pp[0].z );
        vB = new Vector3( h.x-pp[0].x,     h.y-pp[0].y,     h.z-pp[0].z );
        na[0] = new Vector3();
        na[0] = Vector3.Cross( vB, vA );

        vA = new Vector3( pp[2].x-pp[1].x, pp[2].y-pp[1].y, pp[2].z-pp[1].z );
        vB = new Vector3( h.x-pp[1].x,     h.y-pp[1].y,     h.z-pp[1].z );
        na[1] = new Vector3();
        na[1] = Vector3.Cross( vB, vA );

        vA = new Vector3( pp[0].x-pp[2].x, pp[0].y-pp[2].y, pp[0].z-pp[2].z );
        vB = new Vector3( h.x-pp[2].x,     h.y-pp[2].y,     h.z-pp[2].z );
        na[2] = new Vector3();
        na[2] = Vector3.Cross( vB, vA );

        // Any negative pairwise dot means the point is on opposite sides of two edges, so the test
        // ends there.
        cal0    = Vector3.Dot( na[0], na[1] );
        if( cal0 < 0 )  return false;
        cal1    = Vector3.Dot( na[1], na[2] );
        if( cal1 < 0 )  return false;
        cal2    = Vector3.Dot( na[2], na[0] );
        if( cal2 < 0 )  return false;

        return true;
    }

    /// <summary>
    /// 線分と線分
    /// </summary>
    public static bool checkIntersectLineAndLine( Vector2 v0_from, Vector2 v0_to, Vector2 v1_from, Vector2 v1_to ) { 
        float  ta, tb, det, dt;

        ta = 0;
        tb = 0;

        det = ( ( v0_to.x - v0_from.x ) * ( v1_to.y - v1_from.y ) ) - ( ( v0_to.y - v0_from.y ) * ( v1_to.x - v1_from.x ) );
        // Parallel or collinear directions, or a zero-length segment, give det 0 and return false,
        // even when collinear segments overlap.
        if( det == 0 ) return false;

        dt = ( ( v0_from.y - v1_from.y ) * ( v1_to.x - v1_from.x ) ) - ( ( v0_from.x - v1_from.x ) * ( v1_to.y - v1_from.y ) );
        ta = dt / det;
		
        dt = ( ( v0_from.y - v1_from.y ) * ( v0_to.x - v0_from.x ) ) - ( ( v0_from.x - v1_from.x ) * ( v0_to.y - v0_from.y ) );
        tb = dt / det;

        // The range 0 to 1 is inclusive, so segments meeting exactly at an endpoint count.
        if( ta < 0 || ta > 1 || tb < 0 || tb > 1 ) return false;

        return true;
    }
    
    /// <summary>
    /// 線分と線分  座標付き
    /// </summary>
    public static bool checkIntersectLineAndLine( Vector2 v0_from, Vector2 v0_to, Vector2 v1_from, Vector2 v1_to, out Vector2 point ) { 
        point = Vector2.zero;


        float  ta, tb, det, dt;

        ta = 0;
        tb = 0;

        det = ( ( v0_to.x - v0_from.x ) * ( v1_to.y - v1_from.y ) ) - ( ( v0_to.y - v0_from.y ) * ( v1_to.x - v1_from.x ) );
        if( det == 0 ) return false;

        dt = ( ( v0_from.y - v1_from.y ) * ( v1_to.x - v1_from.x ) ) - ( ( v0_from.x - v1_from.x ) * ( v1_to.y - v1_from.y ) );
        ta = dt / det;
		
        dt = ( ( v0_from.y - v1_from.y ) * ( v0_to.x - v0_from.x ) ) - ( ( v0_from.x - v1_from.x ) * ( v0_to.y - v0_from.y ) );
        tb = dt / det;

        if( ta < 0 || ta > 1 || tb < 0 || tb > 1 ) return false;

        point.x = v0_from.x + ta * ( v0_to.x - v0_from.x );
        point.y = v0_from.y + ta * ( v0_to.y - v0_from.y );

        return true;
    }

    /// <summary>
    /// 線分と円
    /// </summary>
    public static bool checkIntersectLineAndCircle( Vector2 lineS, Vector2 lineE, Vector2 center, float r ) { 
        float  lp0 = 0, lp1 = 0, lpp = 0, lpq = 0, lpqop = 0, abq = 0, r2 = 0;

        // 線分の開始点Ｓと円の中心Ｏの距離
        lp0       = Mathf.Pow( center.x - lineS.x, 2 ) + Mathf.Pow( center.y - lineS.y, 2 );
                       
        // 線分の終了点Ｅと円の中心Ｏの距離
        lp1       = Mathf.Pow( center.x - lineE.x, 2 ) + Mathf.Pow( center.y - lineE.y, 2 );
                       
        // 線分の始点ＳＥから    終点ＥＳまでの距離
        lpp       = Mathf.Pow( lineS.x - lineE.x, 2 ) + Mathf.Pow( lineS.y - lineE.y, 2 );
                       
        // 線分の始点ＳＥから円の中心Ｏまでの距離
        lpq     = ( lineE.x - lineS.x ) * ( center.y - lineS.y ) - ( center.x - lineS.x ) * ( lineE.y - lineS.y );
                       
        // 内積計算  線分の始点Ｓから終点ＥまでのベクトルＳＥと線分の始点Ｓから円の中心Ｏまでのベクトル、
        lpqop   = ( center.x - lineS.x ) * ( lineE.x - lineS.x ) + ( center.y - lineS.y ) * ( lineE.y - lineS.y );
                        
        // 内積計算  線分の終点Ｅから始点Ｓまでのベクトルと線分の終点Ｅから円の中心Ｏまでのベクトルの内積を求める
        abq    = ( center.x - lineE.x ) * ( lineE.x - lineS.x ) + ( center.y - lineE.y ) * ( lineE.y - lineS.y );
                       
        // 線分の始点ＳＥから円の中心Ｏまでの距離の２乗を、線分の始点Ｅと終点Ｅまでの距離の２乗で割った値
        if( lpp != 0 ) {
            // The guard keeps the division from running when S equals E.
            r2   = Mathf.Pow( lpq, 2 ) / lpp;
        }
        else {
            r2   = 0;
        }

        // r is replaced by its square so it compares directly with r2, lp0 and lp1, which are all
        // squared.
        r = Mathf.Pow( r, 2 );

        // 判定
        if( r2 <= r ) {
            // Dots of opposite sign, or a zero dot, mean the foot of the perpendicular lies
            // between S and E.
            if( lpqop * abq <= 0 ) {
                return true;
            }
            else if( r > lp0 || r > lp1 ) {
                return true;
            }
        }
        
        return false;

    }

    /// <summary>
    /// 線分と四角形
    /// </summary>
    public bool checkIntersectLineAndRect( Vector2 lineS, Vector2 lineE, StRectF rect ) {
        if( checkIntersectLineAndLine( lineS, lineE, new Vector2( rect.m_left, rect.m_top ), new Vector2( rect.m_right, rect.m_top ) ) ) {
            return true;
        }
        if( checkIntersectLineAndLine( lineS, lineE, new Vector2( rect.m_left, rect.m_bottom ), new Vector2( rect.m_right, rect.m_bottom ) ) ) {
            return true;
        }
        if( checkIntersectLineAndLine( lineS, lineE, new Vector2( rect.m_left, rect.m_top ), new Vector2( rect.m_left, rect.m_bottom ) ) ) {
            return true;
        }
        if( checkIntersectLineAndLine( lineS, lineE, new Vector2( rect.m_right, rect.m_top ), new Vector2( rect.m_right, rect.m_bottom ) ) ) {
            return true;
        }
        return false;
    } 
}
