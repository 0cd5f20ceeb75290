/*
 * Builds 4x4 float transform matrices stored row-major in a 16-element array, where index r*4+c
 * holds row r, column c, and the translation sits in column 3 (indices 3, 7 and 11). Each setter
 * (Scale, RotateX, RotateY, RotateZ, Translate) first resets the matrix to identity, so calling
 * two setters on one instance keeps only the last one. To combine transforms, use the * operator,
 * which returns a new matrix. H3DX reads _Mat directly and applies its top three rows to vertices.
 */
using System;

namespace H_3D_Engine
{
    class CMatrix4
    {
        /// <summary>
        /// Public backing store read and written directly by H3DX and by the * operator; its layout
        /// is row-major, as shown by where Translate writes.
        /// </summary>
        public float[] _Mat = new float[16];
        private float[] CosT = new float[361], SinT = new float[361];

        public CMatrix4()
        {
            LoadIdentity(1);
        }

        /// <summary>
        /// Writes s on all four diagonal entries, including _Mat[15], and zero everywhere else, so
        /// LoadIdentity(1) gives the true identity.
        /// </summary>
        public void LoadIdentity(float s)
        {
            _Mat[0] = 
            _Mat[5] = _Mat[10] = _Mat[15] = s;

            _Mat[1] = _Mat[2] = _Mat[3] = _Mat[4] = 
            _Mat[6] = _Mat[7] = _Mat[8] = _Mat[9] = 
            _Mat[11] =  _Mat[12] = _Mat[13] = _Mat[14] = 0;
        }

        /// <summary>
        /// Degrees to radians, for example 180 becomes PI and 90 becomes PI/2.
        /// </summary>
        public static double ToRadian(double angle)
        {
            return angle * Math.PI / 180.0;
        }

        /// <summary>
        /// Resets _Mat[15] to 1 so only x, y and z are scaled; for example, s = 2 gives the
        /// diagonal 2, 2, 2, 1.
        /// </summary>
        public void Scale( float s)
        {
            LoadIdentity(s);
            _Mat[15] = 1;
        }

        /// <summary>
        /// Rotation about X in the y-z plane: y' = cos*y - sin*z and z' = sin*y + cos*z. With
        /// radian = PI/2, the vertex (0,1,0) becomes (0,0,1).
        /// </summary>
        public void RotateX(double radian)
        {
            LoadIdentity(1);
            _Mat[5] = (float)Math.Cos(radian); 
            _Mat[6] = (float)(-Math.Sin(radian));
            _Mat[9] = (float) Math.Sin(radian); 
            _Mat[10] =  (float)Math.Cos(radian);
        }

        public void RotateY(double radian)
        {
            LoadIdentity(1);
            _Mat[0] = (float)Math.Cos(radian); 
            _Mat[2] = (float)Math.Sin(radian);
            _Mat[8] = (float)(-Math.Sin(radian));
            _Mat[10] = (float)Math.Cos(radian);
        }

        public void RotateZ(double radian)
        {
            LoadIdentity(1);
            _Mat[0] = (float)Math.Cos(radian);
            _Mat[1] = (float)(-Math.Sin(radian));
            _Mat[4] = (float)Math.Sin(radian); 
            _Mat[5] = (float)Math.Cos(radian);
        }

        /// <summary>
        /// Components are stored in column 3 so that row r adds v's component after the 3x3 part.
        /// </summary>
        public void Translate(GVerts3D v)
        {
            LoadIdentity(1);
            _Mat[3] = v.X;
            _Mat[7] = v.Y;
            _Mat[11] = v.Z;
        }

        /// <summary>
        /// Standard row-major product nm[r*4+c] = sum over k of m1[r*4+k]*m2[k*4+c]; for column
        /// vectors the result applies m2 first, then m1. The identity set by the constructor is
        /// fully overwritten.
        /// </summary>
        public static CMatrix4 operator *(CMatrix4 m1, CMatrix4 m2)
        {
            CMatrix4 nm = new CMatrix4();

            nm._Mat[0] = m1._Mat[0] * m2._Mat[0] + m1._Mat[1] * m2._Mat[4] + m1._Mat[2] * m2._Mat[8] + m1._Mat[3] * m2._Mat[12];
            nm._Mat[1] = m1._Mat[0] * m2._Mat[1] + m1._Mat[1] * m2._Mat[5] + m1._Mat[2] * m2._Mat[9] + m1._Mat[3] * m2._Mat[13];
            nm._Mat[2] = m1._Mat[0] * m2._Mat[2] + m1._Mat[1] * m2._Mat[6] + m1._Mat[2] * m2._Mat[10] + m1._Mat[3] * m2._Mat[14];
            nm._Mat[3] = m1._Mat[0] * m2._Mat[3] + m1._Mat[1] * m2._Mat[7] + m1._Mat[2] * m2._Mat[11] + m1._Mat[3] * m2._Mat[15];

            nm._Mat[4] = m1._Mat[4] * m2._Mat[0] + m1._Mat[5] * m2._Mat[4] + m1._Mat[6] * m2._Mat[8] + m1._Mat[7] * m2._Mat[12];
            nm._Mat[5] = m1._Mat[4] * m2._Mat[1] + m1._Mat[5] * m2._Mat[5] + m1._Mat[6] * m2._Mat[9] + m1._Mat[7] * m2._Mat[13];
            nm._Mat[6] = m1._Mat[4] * m2._Mat[2] + m1._Mat[5] * m2._Mat[6] + m1._Mat[6] * m2._Mat[10] + m1._Mat[7] * m2._Mat[14];
            nm._Mat[7] = m1._Mat[4] * m2._Mat[3] + m1._Mat[5] * m2._Mat[7] + m1._Mat[6] * m2._Mat[11] + m1._Mat[7] * m2._Mat[15];

            nm._Mat[8] = m1._Mat[8] * m2._Mat[0] + m1._Mat[9] * m2._Mat[4] + m1._Mat[10] * m2._Mat[8] + m1._Mat[11] * m2._Mat[12];
            nm._Mat[9] = m1._Mat[8] * m2._Mat[1] + m1._Mat[9] * m2._Mat[5] + m1._Mat[10] * m2._Mat[9] + m1._Mat[11] * m2._Mat[13];
            nm._Mat[10] = m1._Mat[8] * m2._Mat[2] + m1._Mat[9] * m2._Mat[6] + m1._Mat[10] * m2._Mat[10] + m1._Mat[11] * m2._Mat[14];
            nm._Mat[11] = m1._Mat[8] * m2._Mat[3] + m1._Mat[9] * m2._Mat[7] + m1._Mat[10] * m2._Mat[11] + m1._Mat[11] * m2._Mat[15];

            nm._Mat[12] = m1._Mat[12] * m2._Mat[0] + m1._Mat[13] * m2._Mat[4] + m1._Mat[14] * m2._Mat[8] + m1._Mat[15] * m2._Mat[12];
            nm._Mat[13] = m1._Mat[12] * m2._Mat[1] + m1._Mat[13] * m2._Mat[5] + m1._Mat[14] * m2._Mat[9] + m1._Mat[15] * m2._Mat[13];
            nm._Mat[14] = m1._Mat[12] * m2._Mat[2] + m1._Mat[13] * m2._Mat[6] + m1._Mat[14] * m2._Mat[10] + m1._Mat[15] * m2._Mat[14];
            nm._Mat[15] = m1._Mat[12] * m2._Mat[3] + m1._Mat[13] * m2._Mat[7] + m1._Mat[14] * m2._Mat[11] + m1._Mat[15] * m2._Mat[15];

            return nm;
        }
    }
}
