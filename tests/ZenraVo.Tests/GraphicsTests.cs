/*
 * Tests the drawing of several bar controls and a waveform renderer by painting each into an
 * off-screen bitmap and reading pixel colours back. Draw sends a paint handler into a white bitmap
 * the size of the host control. Filled makes solid images to stand in for the wave and the tag.
 * Left builds a left-button mouse event at a chosen x, and Argb samples the middle row. Each bar
 * test sets a length and a time, paints, and checks columns worked out as time × width / length.
 * The renderer test feeds a sine in blocks and checks how far each layer reaches vertically in a
 * column.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace ZenraVo.Tests
{
    public class GraphicsTests
    {
        /// <summary>
        /// Opaque grey that differs from the white background and from every other colour the tests
        /// paint, so a pixel equal to it can only be the cursor.
        /// </summary>
        static readonly Color Cursor = Color.FromArgb(unchecked((int)0xFFD0D0D0));

        // Paints through the given handler into a white bitmap the size of the host.
        static Bitmap Draw(Control host, Action<PaintEventArgs> paint)
        {
            // The bitmap matches the host's size, so bitmap column x is control column x, and the
            // expected columns can be computed directly from the control width.
            Bitmap bitmap = new Bitmap(host.Width, host.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // Anything the handler leaves unpainted reads as White, which several assertions
                // use to prove that nothing was drawn at a column.
                g.Clear(Color.White);
                paint(new PaintEventArgs(g, new Rectangle(0, 0, host.Width, host.Height)));
            }
            return bitmap;
        }

        static Bitmap Filled(int width, int height, Color color)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(color);
            }
            return bitmap;
        }

        static MouseEventArgs Left(int x)
        {
            // Only x varies; y 5 lies inside both the 10-high and the 20-high hosts, and the click
            // count is 1 with no wheel delta.
            return new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0);
        }

        static int Argb(Bitmap bitmap, int x)
        {
            // Reads only the middle row (row 10 of a 20-high box), so a frame's top and bottom
            // edges or a short mark that misses this row go unseen.
            return bitmap.GetPixel(x, bitmap.Height / 2).ToArgb();
        }

        [Fact]
        public void SeekBarDrawsTheWaveAndTheCursorAtItsTimeOrTheSearchedOne()
        {
            // Width 200 over a length of 10000 ms gives 50 ms a column, so time 2500 lands at
            // column 2500 × 200 / 10000 = 50.
            PictureBox box = new PictureBox { Width = 200, Height = 20 };
            using (Bitmap wave = Filled(10, 10, Color.Blue))
            using (OverlayBase bar = new OverlayBase(box, 1, wave, Cursor))
            {
                bar.SetPosition(10000);
                bar.SetCurrentTime(2500);
                using (Bitmap b = Draw(box, e => bar.Paint(box, e)))
                {
                    Assert.Equal(Cursor.ToArgb(), Argb(b, 50));
                    // The 10×10 blue wave is stretched over the whole box, so every column except
                    // the cursor's reads blue, including 49 right beside it and 120.
                    Assert.Equal(Color.Blue.ToArgb(), Argb(b, 49));
                    Assert.Equal(Color.Blue.ToArgb(), Argb(b, 120));
                }
                // A left drag searches at x * length / width; SetCurrentTime ends the search.
                bar.MouseDown(box, Left(150));
                // A left press at x 150 makes the searched time take the cursor's place: the
                // cursor moves to 150, and column 50, where the play time is, is blue again.
                using (Bitmap b = Draw(box, e => bar.Paint(box, e)))
                {
                    Assert.Equal(Cursor.ToArgb(), Argb(b, 150));
                    Assert.Equal(Color.Blue.ToArgb(), Argb(b, 50));
                }
                bar.MouseMove(box, Left(400));
                using (Bitmap b = Draw(box, e => bar.Paint(box, e)))
                {
                    // A drag to x 400 lies past the 200-wide box, yet the cursor stops on the last
                    // column, 199.
                    Assert.Equal(Cursor.ToArgb(), Argb(b, 199));
                }
                bar.SetCurrentTime(2500);
                bar.SetIsDrawingWave(false);
                bar.SetWaveBitmap(null);
                using (Bitmap b = Draw(box, e => bar.Paint(box, e)))
                {
                    // With wave drawing off and no wave bitmap, the test expects column 50 to stay
                    // white, so the cursor is not drawn either.
                    Assert.Equal(Color.White.ToArgb(), Argb(b, 50));
                }
                bar.SetIsDrawingWave(true);
                using (Bitmap b = Draw(box, e => bar.Paint(box, e)))
                {
                    // Drawing turned back on with no bitmap still puts the cursor at column 50
                    // over the white background.
                    Assert.Equal(Cursor.ToArgb(), Argb(b, 50));
                }
                // No seeks while the bar spans no length.
                bar.SetPosition(0);
                // With a length of zero, time × width / length has nothing to scale by, and the
                // bar reports that seeking is off.
                Assert.False(bar.IsSeekEnable());
            }
        }

        [Fact]
        public void NavigatorDrawsMarksFrameAndCursor()
        {
            // 400 columns over 1000 ms is 0.4 of a column per ms: mark 250 falls at column 100,
            // 900 at 360, the cursor's 500 at 200, and 1000 at 400, which is held on the last
            // column, 399.
            PictureBox box = new PictureBox { Width = 400, Height = 20 };
            Color mark = Color.Red, selected = Color.Lime, frame = Color.Navy;
            using (BarOverlay bar = new BarOverlay(box, 1, null, Cursor, null, mark, null, selected))
            {
                bar.SetPosition(1000);
                bar.SetValues(new long[] { 250, -1, 900, 1000 });
                bar.SetFlags(new bool[] { false, true, true, false });
                bar.SetCurrentTime(500);
                using (Bitmap b = Draw(box, e => bar.DrawMarker(box, e, frame, 300, 20)))
                {
                    // Value 250 with flag false is drawn in the mark colour, one column wide,
                    // since column 101 is already white.
                    Assert.Equal(mark.ToArgb(), Argb(b, 100));
                    Assert.Equal(Color.White.ToArgb(), Argb(b, 101));
                    // Value 900 has flag true and is drawn in the selected colour instead of the
                    // mark colour.
                    Assert.Equal(selected.ToArgb(), Argb(b, 360));
                    Assert.Equal(mark.ToArgb(), Argb(b, 399));
                    Assert.Equal(Cursor.ToArgb(), Argb(b, 200));
                    // A frame at 300 with width 20 is expected on columns 291 and 310, with white
                    // at 290 and 311 just outside them.
                    Assert.Equal(frame.ToArgb(), Argb(b, 291));
                    Assert.Equal(frame.ToArgb(), Argb(b, 310));
                    Assert.Equal(Color.White.ToArgb(), Argb(b, 290));
                    Assert.Equal(Color.White.ToArgb(), Argb(b, 311));
                }
            }
        }

        [Fact]
        public void ZoomBarPlacesItsWindowByTimeAndDrag()
        {
            // 400 columns for 10000 ms is 25 ms a column; with the factor of 4 passed in, the
            // window takes 400 / 4 = 100 columns.
            Label label = new Label { Width = 400, Height = 10 };
            Color back = Color.Black, window = Color.Yellow;
            using (MarkerOverlay bar = new MarkerOverlay(label, 4, 1, back, window))
            {
                bar.SetPosition(10000);
                bar.SetCenter(5000);
                using (Bitmap b = Draw(label, e => bar.PaintOverlay(label, e)))
                {
                    // Centred at 5000 ms, which is column 200, the window covers columns 151 to
                    // 250; 150 and 251 show the background.
                    Assert.Equal(back.ToArgb(), Argb(b, 150));
                    Assert.Equal(window.ToArgb(), Argb(b, 151));
                    Assert.Equal(window.ToArgb(), Argb(b, 250));
                    Assert.Equal(back.ToArgb(), Argb(b, 251));
                }
                bar.SetLeftMax(2500);
                // A left edge of 2500 ms maps to start column 2500 × 400 / 10000 = 100.
                Assert.Equal(100, bar.GetStartIndex());
                bar.SetLeftMax(0);
                Assert.Equal(0, bar.GetStartIndex());
                // A drag past either end keeps the window inside the bar.
                bar.MouseMove(label, Left(390));
                // Centring on x 390 would run the 100-column window off the end, so the start is
                // held at 400 − 100 = 300.
                Assert.Equal(300, bar.GetStartIndex());
                bar.SetZoomFactor(1);
                bar.MouseDown(label, Left(200));
                // At factor 1 the window spans all 400 columns, so the only start that fits is 0,
                // whatever x is clicked.
                Assert.Equal(0, bar.GetStartIndex());
            }
        }

        [Fact]
        public void VolumeBarDrawsItsTagAtTheValueAndDimsItWhenMuted()
        {
            // A 10-column tag on a 200-column bar: at half the seek range the tag is centred on
            // column 100 and covers 95..104.
            Label label = new Label { Width = 200, Height = 20 };
            using (Bitmap tag = Filled(10, 20, Color.Red))
            using (VolumeBar bar = new VolumeBar(label, 1, tag))
            {
                bar.SetValueProc(bar.GetSeekMax() / 2);
                using (Bitmap b = Draw(label, e => bar.Paint(label, e)))
                {
                    Assert.Equal(Color.White.ToArgb(), Argb(b, 94));
                    Assert.Equal(Color.Red.ToArgb(), Argb(b, 95));
                    Assert.Equal(Color.Red.ToArgb(), Argb(b, 104));
                    Assert.Equal(Color.White.ToArgb(), Argb(b, 105));
                }
                bar.MouseDown(label, Left(30));
                using (Bitmap b = Draw(label, e => bar.Paint(label, e)))
                {
                    // A click at x 30 centres the tag there, covering 25..34, and the old columns
                    // around 100 turn white.
                    Assert.Equal(Color.Red.ToArgb(), Argb(b, 25));
                    Assert.Equal(Color.White.ToArgb(), Argb(b, 100));
                }
                // Muted: dimmed, and a click leaves the tag where it was.
                bar.SetReverseState(!bar.IsPushed());
                // Toggling the pushed state into reverse (muted) turns seeking off, so the press
                // at 150 below does not move the tag.
                Assert.False(bar.IsSeekEnable());
                bar.MouseDown(label, Left(150));
                using (Bitmap b = Draw(label, e => bar.Paint(label, e)))
                {
                    Color dim = b.GetPixel(30, 10);
                    // The dimmed tag keeps full red, and its green lies strictly between 100 and
                    // 255: a paler red than the solid Color.Red tag.
                    Assert.True(dim.R == 255 && dim.G > 100 && dim.G < 255, "dimmed " + dim);
                    Assert.Equal(Color.White.ToArgb(), Argb(b, 150));
                }
            }
        }

        // Top and bottom rows drawn in a column of a layer bitmap.
        static int[] Extent(Bitmap layer, int x)
        {
            // Only pixels with non-zero alpha count as drawn, so a layer has to be transparent
            // wherever nothing is painted; a column with nothing drawn returns {-1, -1}.
            int top = -1, bottom = -1;
            for (int y = 0; y < layer.Height; y++)
            {
                if (layer.GetPixel(x, y).A != 0)
                {
                    if (top < 0)
                    {
                        top = y;
                    }
                    bottom = y;
                }
            }
            return new[] { top, bottom };
        }

        [Fact]
        public void RendererDrawsASineBetweenItsAmplitudes()
        {
            // One second at 44.1 kHz, with a 50-sample period: each of the 128 columns covers
            // about 344 samples, about 7 periods, so every column holds both peaks.
            const int length = 44100, width = 128, height = 64;
            float[] left = new float[length], right = new float[length];
            for (int i = 0; i < length; i++)
            {
                double s = Math.Sin(2 * Math.PI * i / 50);
                left[i] = (float)(0.5 * s);
                right[i] = (float)(0.25 * s);
            }
            using (ChartRenderer renderer = new ChartRenderer(length, 512, width, height, 7))
            {
                // Fed in uneven blocks, as a reader hands them on.
                for (int start = 0; start < length; start += 1000)
                {
                    // The buffers are always 1000 long, but the last block holds only 44100 −
                    // 44000 = 100 valid samples, which count tells the renderer.
                    float[] l = new float[1000], r = new float[1000];
                    int count = Math.Min(1000, length - start);
                    Array.Copy(left, start, l, 0, count);
                    Array.Copy(right, start, r, 0, count);
                    Assert.True(renderer.AddBlock(l, r, count));
                }
                // Draws the whole length, samples 0..44100, across all 128 columns, after the last
                // block has been added.
                Assert.True(renderer.ConfigureRange(0, length, width, 7));
                foreach (int x in new[] { 0, width / 2, width - 1 })
                {
                    // centre 32: amplitude 0.5 spans rows 16..48, 0.25 rows 24..40.
                    int[] l = Extent(renderer.GetLayerBitmap(LevelFlags.Bit0), x);
                    // The 64-row layer has its centre at row 32; 0.5 × 32 = 16 rows each way gives
                    // 16..48, and one row of slack each way allows for rounding.
                    Assert.InRange(l[0], 15, 17);
                    Assert.InRange(l[1], 47, 49);
                    int[] r = Extent(renderer.GetLayerBitmap(LevelFlags.Bit1), x);
                    Assert.InRange(r[0], 23, 25);
                    Assert.InRange(r[1], 39, 41);
                    // The third layer spans the same rows as L, the louder of the two channels.
                    Assert.Equal(l, Extent(renderer.GetLayerBitmap(LevelFlags.Bit2), x));
                }
                // A mono feed draws its one channel on the R layer too.
                Assert.True(renderer.Configure(length, 512, width, height, 2));
                // A null right channel makes a mono feed; the R layer's last column is then
                // expected to span the left channel's 16..48.
                Assert.True(renderer.AddBlock(left, null, length));
                Assert.True(renderer.ConfigureRange(0, length, width, 2));
                int[] mono = Extent(renderer.GetLayerBitmap(LevelFlags.Bit1), width - 1);
                Assert.InRange(mono[0], 15, 17);
                Assert.InRange(mono[1], 47, 49);
            }
        }
    }
}
