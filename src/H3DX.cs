/*
 * Renders an indexed triangle mesh in software into an off-screen bitmap. A caller sets the view
 * size and lens, the vertex array, the triangle index array and a matrix. Each frame must then run
 * in order: Clear creates the bitmap and its Graphics, Push transforms, projects and draws every
 * triangle, and Present copies the bitmap to a target and disposes both.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace H_3D_Engine
{
    public struct GVerts2D
    {
        public int X;
        public int Y;
    }

    public struct GVerts3D
    {
        public float X;
        public float Y;
        public float Z;
    }

    /// <summary>
    /// p1, p2 and p3 are positions in the vertex array given to SetStream; Push reads HVerts at
    /// these positions without a range check.
    /// </summary>
    public struct tri_angle
    {
        public int p1;
        public int p2;
        public int p3;
    }

    /// <summary>
    /// DotsR plots only the projected vertices as single pixels; Indx draws each triangle's three
    /// edges as lines.
    /// </summary>
    public enum RenderType
    {
        DotsR = 1,
        Indx = 2
    }

    class H3DX
    {
        private Bitmap mb; //back buffer
        private Graphics tdc;
        private GVerts3D[] HVerts;
        private tri_angle[] index;
        private CMatrix4 HMat = new CMatrix4();
        int HWidth;
        int Lens;
        int HHeight;
        private bool Ver_Render = false; 
        /// <summary>
        /// Offset added to each transformed vertex after the matrix rows, on top of the matrix's
        /// own translation column.
        /// </summary>
        int tx, ty, tz;

        public H3DX() {
        }

        public H3DX(int w, int h,int FOVLens) {
            SetView(w, h);
            Lens = FOVLens;
        }

        public void SetView(int w, int h)
        {
            HWidth = w;
            HHeight = h;
        }

        public void SetStream(GVerts3D[] Verts)
        {
            HVerts = Verts;
        }

        public void SetStreamIndex(tri_angle[] indx)
        {
            index = indx;
        }

        public void SetMatrix(CMatrix4 TM)
        {
            HMat = TM;
        }

        public void Translate(int x,int y, int z)
        {
            tx = x;
            ty = y;
            tz = z;
        }

        public CMatrix4 GetMatrix()
        {
            return HMat;

        }


        public void SetRenderMode(RenderType t)
        {
            if (t == RenderType.DotsR) Ver_Render = true;
            else Ver_Render = false;
        }

        public RenderType GetRenderMode()
        {
            if (Ver_Render) return RenderType.DotsR;
            else return RenderType.Indx;
        }

        /// <summary>
        /// A new bitmap of HWidth by HHeight is made every call, so SetView must have been called
        /// with positive sizes first.
        /// </summary>
        public void Clear(Color c)
        {        
            // Create the graphics context.
            mb = new Bitmap(HWidth, HHeight, PixelFormat.Format32bppRgb);
            tdc = Graphics.FromImage(mb);
            // Clear back buffer
            tdc.Clear(c);
        }

        /// <summary>
        /// For each triangle, uses HMat's top three rows as a 3x4 affine transform (the bottom row
        /// is never read), projects the three results to screen space, then either plots the points
        /// or draws the outline.
        /// </summary>
        public void Push()
        {
            GVerts3D[] vr = new GVerts3D[3];
            Point p1 = new Point(0, 0);
            Point p2 = new Point(0, 0);
            Point p3 = new Point(0, 0);
            GVerts2D[] vs = new GVerts2D[3];
            Pen pn = new Pen(Color.Firebrick);
            int x, y, ip1, ip2, ip3;

            for (int i = 0; i < index.Length; i++)
            {

                #region Matrix Mul...
                if (HMat !=null && index != null )                
                {       ip1 = index[i].p1;
                        ip2 = index[i].p2;
                        ip3 = index[i].p3;   
                        #region 3D Matrix Multiplication  
                        // Row r of the matrix gives output component r: the row's dot product with
                        // (X, Y, Z), plus the shared offset, plus the row's column-3 term.
                        vr[0].X = HMat._Mat[0] * HVerts[ip1].X + HMat._Mat[1] * HVerts[ip1].Y + HMat._Mat[2] * HVerts[ip1].Z + tx + HMat._Mat[3];
                        vr[0].Y = HMat._Mat[4] * HVerts[ip1].X + HMat._Mat[5] * HVerts[ip1].Y + HMat._Mat[6] * HVerts[ip1].Z + ty + HMat._Mat[7];
                        vr[0].Z = HMat._Mat[8] * HVerts[ip1].X + HMat._Mat[9] * HVerts[ip1].Y + HMat._Mat[10] * HVerts[ip1].Z + tz + HMat._Mat[11];
   
                        vr[1].X = HMat._Mat[0] * HVerts[ip2].X + HMat._Mat[1] * HVerts[ip2].Y + HMat._Mat[2] * HVerts[ip2].Z + tx + HMat._Mat[3];
                        vr[1].Y = HMat._Mat[4] * HVerts[ip2].X + HMat._Mat[5] * HVerts[ip2].Y + HMat._Mat[6] * HVerts[ip2].Z + ty + HMat._Mat[7];
                        vr[1].Z = HMat._Mat[8] * HVerts[ip2].X + HMat._Mat[9] * HVerts[ip2].Y + HMat._Mat[10] * HVerts[ip2].Z + tz + HMat._Mat[11];
   
                        vr[2].X = HMat._Mat[0] * HVerts[ip3].X + HMat._Mat[1] * HVerts[ip3].Y + HMat._Mat[2] * HVerts[ip3].Z + tx + HMat._Mat[3];
                        vr[2].Y = HMat._Mat[4] * HVerts[ip3].X + HMat._Mat[5] * HVerts[ip3].Y + HMat._Mat[6] * HVerts[ip3].Z + ty + HMat._Mat[7];
                        vr[2].Z = HMat._Mat[8] * HVerts[ip3].X + HMat._Mat[9] * HVerts[ip3].Y + HMat._Mat[10] * HVerts[ip3].Z + tz + HMat._Mat[11];
                        #endregion
                }
                #endregion

                #region 3D --> 2D Perspective Projection
                vs[0] = Project2D(vr[0]);
                vs[1] = Project2D(vr[1]);
                vs[2] = Project2D(vr[2]);
                #endregion

                #region Render 2D projected triangles           
                x = vs[0].X;
                y = vs[0].Y;
                p1 = new Point(x, y);

                // SetPixel throws on coordinates outside the bitmap, so each point is plotted only
                // after a bounds check.
                if (x < mb.Width && x>=0 && y>=0 && y < mb.Height && Ver_Render) mb.SetPixel(x, y, Color.LightCyan);

                x = vs[1].X;
                y = vs[1].Y;
                p2 = new Point(x, y);
                if (x < mb.Width && x>=0 && y>=0 && y < mb.Height && Ver_Render) mb.SetPixel(x, y, Color.LightCyan);

                x = vs[2].X;
                y = vs[2].Y;
                p3 = new Point(x, y);

                if (x < mb.Width && x>=0 && y>=0 && y < mb.Height && Ver_Render) mb.SetPixel(x, y, Color.LightCyan);

                pn.Color = Color.Gold;

                // In Indx mode the edges p1-p2, p2-p3 and p3-p1 are drawn through tdc, so they
                // land on the same back buffer as the pixels.
                if (!Ver_Render)
                {
                    pn.Color = Color.LightCyan;
                    tdc.DrawLine(pn, p1, p2);
                    tdc.DrawLine(pn, p2, p3);
                    tdc.DrawLine(pn, p3, p1);
                }
                #endregion

            }

            pn.Dispose();
        }

        /// <summary>
        /// Perspective divide with the eye on the +Z axis at distance Lens, followed by a shift of
        /// the origin to the view's centre.
        /// </summary>
        private GVerts2D Project2D(GVerts3D Verts)
        {
            GVerts2D v2d = new GVerts2D();
            float zp, i;
            i = 1; //fineness control 
            zp = Verts.Z;
            // Z is truncated to an int before the subtraction. Example: Lens 256 and Z -256 give
            // denum 512, so X = 10 maps to 2560 / 512 = 5 before centring. A vertex with Z equal
            // to Lens would divide by zero, so denum is forced to 1.
            int denum = Lens - (int)zp * (int)i;
            if (denum == 0) denum = 1;
            zp = zp / i;
            // The product is truncated to int before an integer division, so the result rounds
            // toward zero.
            v2d.X = (int)(Verts.X * Lens * i) / denum;
            v2d.Y = (int)(Verts.Y * Lens * i) / denum;
            // Adds half the view size so that 3D (0,0) lands at the bitmap's centre; Y is not
            // flipped, so +Y points down the screen.
            v2d.X = v2d.X + HWidth / 2;
            v2d.Y = v2d.Y + HHeight / 2;
            return v2d;
        }

        /// <summary>
        /// Draws the bitmap at the target's origin and then disposes it and its Graphics, so Clear
        /// must run again before the next Push.
        /// </summary>
        public void Present(Graphics g)
        {
            g.DrawImage(mb, 0, 0);
            mb.Dispose();
            tdc.Dispose();
        }
    }
}
