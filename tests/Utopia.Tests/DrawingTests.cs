/*
 * Checks the drawing helpers by rendering into small bitmaps and sampling pixels, and checks the
 * colour and alignment conversions, JPEG saving and loading, and resize arithmetic. Each test owns
 * its bitmaps, Graphics and paths in using blocks. Only SaveJpegThenLoadImage touches the disk,
 * through a temp file that its finally block deletes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Utopia.Drawing;
using Xunit;
using DrawingImage = Utopia.Drawing.Image;

namespace Utopia.Tests
{
    public class DrawingTests
    {
        [Fact]
        public void InvertColorShiftsEachChannelAndKeepsAlpha()
        {
            // Each colour channel gains 128 modulo 256: 0→128, 200→328→72, 128→256→0. Alpha 10 is
            // left as it is.
            Assert.Equal(Color.FromArgb(10, 128, 72, 0), Utopia.Drawing.Convert.InvertColor(Color.FromArgb(10, 0, 200, 128)));
        }

        /// <summary>
        /// The vertical part of ContentAlignment sets LineAlignment and the horizontal part sets
        /// Alignment. TopRight, for example, gives Near and Far.
        /// </summary>
        [Theory]
        [InlineData(ContentAlignment.TopLeft, StringAlignment.Near, StringAlignment.Near)]
        [InlineData(ContentAlignment.MiddleCenter, StringAlignment.Center, StringAlignment.Center)]
        [InlineData(ContentAlignment.BottomRight, StringAlignment.Far, StringAlignment.Far)]
        [InlineData(ContentAlignment.TopRight, StringAlignment.Near, StringAlignment.Far)]
        [InlineData(ContentAlignment.BottomLeft, StringAlignment.Far, StringAlignment.Near)]
        public void ContentAlignmentSetsBothAxes(ContentAlignment alignment, StringAlignment vertical, StringAlignment horizontal)
        {
            // StringFormat is IDisposable, so each returned format is disposed.
            using (var format = Utopia.Drawing.Convert.ContentAlignmentToStringFormat(alignment))
            {
                Assert.Equal(vertical, format.LineAlignment);
                Assert.Equal(horizontal, format.Alignment);
            }
        }

        [Fact]
        public void StarFillsItsMiddleAndLeavesTheCorners()
        {
            using (var bitmap = new Bitmap(64, 64))
            using (var g = Graphics.FromImage(bitmap))
            using (var border = new Pen(Color.Blue, 0))
            {
                g.Clear(Color.White);
                Draw.Star(g, new Rectangle(0, 0, 64, 64), Brushes.Red, border);

                // The centre must be filled. The top-left corner and the bottom middle, which
                // falls between the star's two lower points, must stay background.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(32, 32).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(2, 2).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(32, 62).ToArgb());
            }
        }

        [Fact]
        public void RoundRectangleRoundsOnlyTheChosenCorners()
        {
            using (var bitmap = new Bitmap(100, 100))
            using (var g = Graphics.FromImage(bitmap))
            using (var path = Draw.RoundRectangle(new RectangleF(0, 0, 100, 100), 30, Draw.Corners.TopLeft))
            {
                g.Clear(Color.White);
                g.FillPath(Brushes.Black, path);

                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(2, 2).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(97, 2).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(97, 97).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(2, 97).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(50, 50).ToArgb());
            }
        }

        [Fact]
        public void ControlToBitmapDrawsTheControl()
        {
            // The bitmap takes the control's 40x30 size, and its centre shows the Lime background.
            using (var panel = new System.Windows.Forms.Panel { Width = 40, Height = 30, BackColor = Color.Lime })
            using (var bitmap = Draw.ControlToBitmap(panel))
            {
                Assert.Equal(new Size(40, 30), bitmap.Size);
                Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(20, 15).ToArgb());
            }
        }

        [Fact]
        public void SaveJpegThenLoadImage()
        {
            // GetTempFileName creates an empty file. The finally block deletes it even when an
            // assert fails, and File.Delete does not throw when the file is already gone.
            var path = Path.GetTempFileName();
            try
            {
                using (var bitmap = new Bitmap(20, 10))
                {
                    using (var g = Graphics.FromImage(bitmap)) g.Clear(Color.Blue);
                    DrawingImage.SaveJpeg(path, bitmap, 90);
                }
                using (var loaded = DrawingImage.LoadImage(path))
                {
                    Assert.Equal(new Size(20, 10), loaded.Size);
                    // JPEG compression alters colours, so the blue channel is checked against a
                    // threshold rather than for an exact value.
                    Assert.True(((Bitmap)loaded).GetPixel(10, 5).B > 200);
                    // The file must not be locked while the loaded image is still open, so
                    // LoadImage must not keep a handle on it.
                    Assert.False(Utopia.File.Locked(path));
                }
                Assert.Equal("image/jpeg", DrawingImage.GetEncoderInfo("image/jpeg").MimeType);
                Assert.Null(DrawingImage.GetEncoderInfo("image/none"));

                // The file is deleted first so that the check below proves that quality 101 throws
                // before any file is written.
                System.IO.File.Delete(path);
                using (var bitmap = new Bitmap(2, 2))
                {
                    Assert.Throws<ArgumentOutOfRangeException>(() => DrawingImage.SaveJpeg(path, bitmap, 101));
                }
                Assert.False(System.IO.File.Exists(path));
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        [Fact]
        public void ResizeKeepsTheAspect()
        {
            float ratio;
            // The ratio is min(100/400, 100/200) = 0.25, so 400x200 becomes 100x50.
            Assert.Equal(new Size(100, 50), Resize.BestFit(new Size(400, 200), new Size(100, 100), out ratio));
            Assert.Equal(0.25f, ratio);
            // The result of 80x40 equals a fit into (100−20) by (100−20): min(80/400, 80/200) =
            // 0.2.
            Assert.Equal(new Size(80, 40), Resize.BestFit(new Size(400, 200), new Size(100, 100), new Size(20, 20), out ratio));
            // A source already inside the bounds keeps its size, with ratio 1; it is never
            // enlarged.
            Assert.Equal(new Size(40, 20), Resize.BestFit(new Size(40, 20), new Size(100, 100), out ratio));
            Assert.Equal(1f, ratio);
            Assert.Equal(new Size(200, 100), Resize.Zoom(new Size(400, 200), 0.5f, out ratio));
            Assert.Equal(0.5f, ratio);
        }
    }
}
