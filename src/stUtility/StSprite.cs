/*
 * Wraps a Matrix4x4 with a flag that records whether it contains a rotation. Translate-scale
 * matrices are built and multiplied with the component-wise StMath helpers, and only rotated ones
 * go through Unity's TRS and full matrix product. A product is flagged as rotated if either input
 * is.
 */
using UnityEngine;

public class StMatrix
{
	public int     m_rotateFlag;
	public Matrix4x4 m_mat;
	
	public StMatrix()
	{
	}
	
	public static StMatrix identity()
	{
		StMatrix matrix = new StMatrix();
		
		matrix.m_rotateFlag = 0;
		matrix.m_mat = StMath.matrixIdentity();
		
		return matrix;
	}
	
	public static StMatrix create( Vector3 trans, Vector3 scale, float rotZ )
	{
		StMatrix matrix = new StMatrix();
		
		if( rotZ == 0 ) {
			matrix.m_rotateFlag = 0;
			matrix.m_mat = StMath.createMat44TS( trans, scale );
		} else {
			matrix.m_rotateFlag = 1;
		    matrix.m_mat = Matrix4x4.TRS( trans, Quaternion.AngleAxis( rotZ, new Vector3( 0, 0, 1 ) ), scale );
		}
		
		return matrix;
	}
	
	public static StMatrix multiply( StMatrix mat1, StMatrix mat2 )
	{
		StMatrix matrix = new StMatrix();
		
		if( mat1.m_rotateFlag == 0 && mat2.m_rotateFlag == 0 ) {
			matrix.m_rotateFlag = 0;
			matrix.m_mat = StMath.multiplyMat44TS( mat1.m_mat, mat2.m_mat );
		} else {
			matrix.m_rotateFlag = 1;
		    matrix.m_mat = mat1.m_mat * mat2.m_mat;
		}
		
		return matrix;
	}
}
