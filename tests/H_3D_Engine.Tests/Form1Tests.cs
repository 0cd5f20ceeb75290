/*
 * Drives a real Form1 without a message loop. The form is painted into a bitmap, and keys and
 * timer ticks are raised through protected methods found by reflection. Each test reads the count
 * and bounds of LightCyan pixels and judges the cube's place and size from those bounds.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace H_3D_Engine.Tests
{
    public class Form1Tests
    {
        // The form's client area as its Paint draws it: the lit pixels' count and bounds.
        static Rectangle Drawn(Form1 form, out int lit)
        {
            using (Bitmap b = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
            {
                // DrawToBitmap raises Paint, so each call renders the current matrix and mode
                // afresh.
                form.DrawToBitmap(b, new Rectangle(Point.Empty, b.Size));
                int x0 = int.MaxValue, y0 = int.MaxValue, x1 = -1, y1 = -1;
                lit = 0;
                for (int y = 0; y < b.Height; y++)
                    for (int x = 0; x < b.Width; x++)
                        if (b.GetPixel(x, y).ToArgb() == Color.LightCyan.ToArgb())
                        {
                            lit++;
                            x0 = Math.Min(x0, x); y0 = Math.Min(y0, y);
                            x1 = Math.Max(x1, x); y1 = Math.Max(y1, y);
                        }
                // x1 and y1 are the last lit pixels, so adding 1 makes the right and bottom edges
                // exclusive.
                return Rectangle.FromLTRB(x0, y0, x1 + 1, y1 + 1);
            }
        }

        static void Press(Form1 form, Keys key)
        {
            // Control.OnKeyDown raises KeyDown, reaching Form1_KeyDown as a real keystroke would.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { new KeyEventArgs(key) });
        }

        static Point Centre(Rectangle r)
        {
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        [Fact]
        public void DrawsTheCubeInWireframeAtTheCentre()
        {
            using (Form1 form = new Form1())
            {
                int lit;
                Rectangle r = Drawn(form, out lit);

                // Eight dots cannot pass 100, so this count separates wireframe from DotsR.
                Assert.True(lit > 100, "edges, not eight corners: " + lit);
                // One pixel of slack covers the integer halving in Centre.
                Assert.InRange(Centre(r).X, form.ClientSize.Width / 2 - 1, form.ClientSize.Width / 2 + 1);
                Assert.InRange(Centre(r).Y, form.ClientSize.Height / 2 - 1, form.ClientSize.Height / 2 + 1);
            }
        }

        [Fact]
        public void TimerTicksTurnTheCube()
        {
            using (Form1 form = new Form1())
            {
                int lit;
                Rectangle before = Drawn(form, out lit);
                object timer = typeof(Form1).GetField("timer1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                // Twenty OnTick calls raise Tick directly, adding 40 degrees to the angle.
                for (int i = 0; i < 20; i++)
                    typeof(Timer).GetMethod("OnTick", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(timer, new object[] { EventArgs.Empty });

                Rectangle after = Drawn(form, out lit);

                Assert.NotEqual(before, after);
                Assert.True(lit > 100);
            }
        }

        [Fact]
        public void SpaceSwitchesToDotsAndBackToWireframe()
        {
            using (Form1 form = new Form1())
            {
                int wire, dots, again;
                Drawn(form, out wire);

                Press(form, Keys.Space);
                Drawn(form, out dots);
                Press(form, Keys.Space);
                Drawn(form, out again);

                // One pixel per corner, so at most eight; corners that coincide may share a pixel.
                Assert.InRange(dots, 1, 8);
                // The second Space must restore wireframe, down to the same pixel count.
                Assert.Equal(wire, again);
            }
        }

        [Fact]
        public void KeysMoveTheModelAcrossAndAwayFromTheEye()
        {
            using (Form1 form = new Form1())
            {
                int lit;
                Rectangle start = Drawn(form, out lit);

                Press(form, Keys.Right);
                Rectangle right = Drawn(form, out lit);
                Press(form, Keys.Up);
                Rectangle up = Drawn(form, out lit);
                Press(form, Keys.PageUp);
                // PageUp lowers tz by 10, moving the model away from the eye.
                Rectangle farther = Drawn(form, out lit);

                Assert.True(right.X > start.X && right.Y == start.Y);
                Assert.True(up.Y < right.Y && up.X == right.X);
                // Right and Up each change only one coordinate of the bounds, and the farther cube
                // projects narrower.
                Assert.True(farther.Width < up.Width);
            }
        }

        [Fact]
        public void AResizedFormDrawsTheModelAtItsNewCentre()
        {
            using (Form1 form = new Form1())
            {
                // Setting ClientSize raises Resize, which calls SetView before the next draw, so
                // the centre should move to (200, 150).
                form.ClientSize = new Size(400, 300);
                int lit;
                Point c = Centre(Drawn(form, out lit));

                Assert.InRange(c.X, 199, 201);
                Assert.InRange(c.Y, 149, 151);
            }
        }
    }
}
