/*
 * Checks CMatrix4 rotations and products by applying each matrix to a point. This pins down the
 * axis conventions and confirms that a product acts right factor first.
 */
using Xunit;

namespace H_3D_Engine.Tests
{
    public class CMatrix4Tests
    {
        // m applied to the column vector (x, y, z, 1), upper three rows.
        static float[] Apply(CMatrix4 m, float x, float y, float z)
        {
            // _Mat is read row-major at index row * 4 + column; with w = 1, column 3 adds the
            // translation.
            float[] r = new float[3];
            for (int row = 0; row < 3; row++)
                r[row] = m._Mat[row * 4] * x + m._Mat[row * 4 + 1] * y + m._Mat[row * 4 + 2] * z + m._Mat[row * 4 + 3];
            return r;
        }

        [Fact]
        public void RotateZOfNinetyDegreesTakesTheXAxisOntoTheYAxis()
        {
            CMatrix4 r = new CMatrix4();
            r.RotateZ(CMatrix4.ToRadian(90));

            float[] v = Apply(r, 1, 0, 0);

            // Five decimal places, since the cosine of a float right angle is not exactly zero.
            Assert.Equal(0, v[0], 5);
            Assert.Equal(1, v[1], 5);
            Assert.Equal(0, v[2], 5);
        }

        [Fact]
        public void RotationsOfNinetyDegreesTurnWithoutMirroring()
        {
            CMatrix4 rx = new CMatrix4(), ry = new CMatrix4(), rz = new CMatrix4();
            rx.RotateX(CMatrix4.ToRadian(90));
            ry.RotateY(CMatrix4.ToRadian(90));
            rz.RotateZ(CMatrix4.ToRadian(90));

            // Y onto Z about X, Z onto X about Y, X onto Y about Z.
            Assert.Equal(new float[] { 1, -3, 2 }, Apply(rx, 1, 2, 3));
            Assert.Equal(new float[] { 3, 2, -1 }, Apply(ry, 1, 2, 3));
            Assert.Equal(new float[] { -2, 1, 3 }, Apply(rz, 1, 2, 3));
        }

        [Fact]
        public void TranslationTimesScaleScalesFirstThenMoves()
        {
            CMatrix4 s = new CMatrix4(), t = new CMatrix4();
            s.Scale(2);
            t.Translate(new GVerts3D { X = 10, Y = 0, Z = 0 });

            // Scaling first gives 1 * 2 + 10 = 12; the other order would give (1 + 10) * 2 = 22.
            Assert.Equal(12, Apply(t * s, 1, 0, 0)[0], 5);
        }

        [Fact]
        public void TranslationTimesRotationRotatesFirstThenMoves()
        {
            CMatrix4 r = new CMatrix4(), t = new CMatrix4();
            r.RotateZ(CMatrix4.ToRadian(90));
            t.Translate(new GVerts3D { X = 10, Y = 0, Z = 0 });

            // Turning first takes (1, 0, 0) to (0, 1, 0), and the shift then gives (10, 1);
            // shifting first would end at (0, 11).
            float[] v = Apply(t * r, 1, 0, 0);

            Assert.Equal(10, v[0], 5);
            Assert.Equal(1, v[1], 5);
        }
    }
}
