/*
 * Renders one triangle through a fresh H3DX in a 640 by 480 view with lens 200, then checks single
 * pixels in wireframe and in dot mode.
 */
using System.Drawing;
using Xunit;

namespace H_3D_Engine.Tests
{
    public class H3DXTests
    {
        /// <summary>
        /// Differs from LightCyan, so any pixel that reads as lit was drawn.
        /// </summary>
        static readonly Color Background = Color.Black;

        // One frame of a single triangle, in H3DX's own order, presented into a bitmap.
        static Bitmap Frame(RenderType mode, params GVerts3D[] corners)
        {
            H3DX h = new H3DX(640, 480, 200);
            h.SetStream(corners);
            // Indices 0, 1 and 2 name the corners in the order they were given.
            h.SetStreamIndex(new[] { new tri_angle { p1 = 0, p2 = 1, p3 = 2 } });
            h.SetRenderMode(mode);
            Bitmap b = new Bitmap(640, 480);
            using (Graphics g = Graphics.FromImage(b))
            {
                h.Clear(Background);
                h.Push();
                h.Present(g);
            }
            return b;
        }

        static GVerts3D V(float x, float y, float z)
        {
            return new GVerts3D { X = x, Y = y, Z = z };
        }

        static bool Lit(Bitmap b, int x, int y)
        {
            return b.GetPixel(x, y).ToArgb() == Color.LightCyan.ToArgb();
        }

        [Fact]
        public void AnIndexOfOneTriangleDrawsItsThreeEdges()
        {
            // Projects to (320,240), (420,240) and (320,340).
            using (Bitmap b = Frame(RenderType.Indx, V(0, 0, 0), V(100, 0, 0), V(0, 100, 0)))
            {
                // Midpoints of the three edges: the top edge, the slanted edge from (420,240) to
                // (320,340), and the left edge.
                Assert.True(Lit(b, 370, 240));
                Assert.True(Lit(b, 370, 290));
                Assert.True(Lit(b, 320, 290));
            }
        }

        [Fact]
        public void DotsPlotTheProjectedCornersAndSkipThoseOutsideTheBitmap()
        {
            // Lens 200 and a view 640 wide put X 50 at Z 100 on column 420; X 5000 falls outside.
            using (Bitmap b = Frame(RenderType.DotsR, V(0, 0, 0), V(50, 0, 100), V(5000, 0, 0)))
            {
                Assert.True(Lit(b, 320, 240));
                Assert.True(Lit(b, 420, 240));
                // The point halfway between two dots stays dark, so DotsR joins no corners; the
                // off-bitmap corner must not stop the frame.
                Assert.False(Lit(b, 370, 240));
            }
        }
    }
}
