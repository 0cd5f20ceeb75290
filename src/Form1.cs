/*
 * Draws a spinning cube in a window. The constructor loads eight corners and twelve index
 * triangles into one H3DX, and Spin turns the shared angle into a model matrix. Each timer tick
 * advances the angle, reruns Spin and requests a repaint, and Paint then clears, pushes and
 * presents a frame. Keys switch the render mode or shift the model, and Resize passes the new
 * client size to SetView.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace H_3D_Engine
{
    public partial class Form1 : Form
    {
        private H3DX h3d;
        private int angle;
        /// <summary>
        /// Running model offset in pixels, changed in steps of 10 by the arrow and page keys.
        /// </summary>
        private int tx, ty, tz;

        public Form1()
        {
            // Made first, as InitializeComponent resizes the form and Form1_Resize hands the size on.
            // The cube's corners lie within 60 * sqrt(3) of the origin, well inside the lens.
            h3d = new H3DX(ClientSize.Width, ClientSize.Height, 400);
            InitializeComponent();

            // Corners of a cube with side 2 centred on the origin; Spin scales it to side 120.
            h3d.SetStream(new GVerts3D[] {
                new GVerts3D { X = -1, Y = -1, Z = -1 }, new GVerts3D { X = 1, Y = -1, Z = -1 },
                new GVerts3D { X = 1, Y = 1, Z = -1 }, new GVerts3D { X = -1, Y = 1, Z = -1 },
                new GVerts3D { X = -1, Y = -1, Z = 1 }, new GVerts3D { X = 1, Y = -1, Z = 1 },
                new GVerts3D { X = 1, Y = 1, Z = 1 }, new GVerts3D { X = -1, Y = 1, Z = 1 } });
            // Two triangles per face sharing a diagonal: the first pair covers the Z = -1 face,
            // then Z = 1, Y = -1, Y = 1, X = -1 and X = 1.
            h3d.SetStreamIndex(new tri_angle[] {
                new tri_angle { p1 = 0, p2 = 1, p3 = 2 }, new tri_angle { p1 = 0, p2 = 2, p3 = 3 },
                new tri_angle { p1 = 4, p2 = 5, p3 = 6 }, new tri_angle { p1 = 4, p2 = 6, p3 = 7 },
                new tri_angle { p1 = 0, p2 = 1, p3 = 5 }, new tri_angle { p1 = 0, p2 = 5, p3 = 4 },
                new tri_angle { p1 = 3, p2 = 2, p3 = 6 }, new tri_angle { p1 = 3, p2 = 6, p3 = 7 },
                new tri_angle { p1 = 0, p2 = 3, p3 = 7 }, new tri_angle { p1 = 0, p2 = 7, p3 = 4 },
                new tri_angle { p1 = 1, p2 = 2, p3 = 6 }, new tri_angle { p1 = 1, p2 = 6, p3 = 5 } });
            h3d.SetRenderMode(RenderType.Indx);
            Spin();
        }

        private void Spin()
        {
            CMatrix4 s = new CMatrix4(), rx = new CMatrix4(), ry = new CMatrix4(), rz = new CMatrix4();
            s.Scale(60);
            rx.RotateX(CMatrix4.ToRadian(angle));
            ry.RotateY(CMatrix4.ToRadian(angle));
            rz.RotateZ(CMatrix4.ToRadian(angle));
            // The right-most factor acts first, as the CMatrix4 tests show, so each corner is
            // scaled by 60 and then turned about Z, Y and X by the same angle.
            h3d.SetMatrix(rx * ry * rz * s);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Two degrees per 30 ms tick gives 180 ticks, about 5.4 seconds, per turn, and the
            // modulo keeps the angle within 0 to 358.
            angle = (angle + 2) % 360;
            Spin();
            Invalidate();
        }

        private void Form1_Paint(object sender, PaintEventArgs e)
        {
            h3d.Clear(Color.Black);
            h3d.Push();
            h3d.Present(e.Graphics);
        }

        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Space:
                    // Any mode other than Indx also goes back to wireframe.
                    if (h3d.GetRenderMode() == RenderType.Indx) h3d.SetRenderMode(RenderType.DotsR);
                    else h3d.SetRenderMode(RenderType.Indx);
                    break;
                case Keys.Left: tx -= 10; break;
                case Keys.Right: tx += 10; break;
                // Screen Y points down.
                case Keys.Up: ty -= 10; break;
                case Keys.Down: ty += 10; break;
                // A larger Z is nearer the eye.
                case Keys.PageUp: tz -= 10; break;
                case Keys.PageDown: tz += 10; break;
            }
            // Passes the running totals rather than the step, and runs for every key, so unhandled
            // keys resend the same offset.
            h3d.Translate(tx, ty, tz);
            Invalidate();
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            h3d.SetView(ClientSize.Width, ClientSize.Height);
        }
    }
}
