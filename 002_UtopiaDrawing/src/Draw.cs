/*
 * Drawing helpers for Windows Forms graphics. The star routine builds a ten-point polygon scaled
 * to a rectangle, and the snapshot routine copies a control into a new bitmap. RoundRectangle
 * traces a closed GraphicsPath clockwise around a rectangle, and the Corners flags choose which
 * corners are rounded.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Utopia.Drawing
{
	/// <summary>
	/// Handles drawing to a graphics object.
	/// </summary>
	public static class Draw
	{
		/// <summary>
		/// Points alternate between outer tips and inner notches, placed in 64ths of the rectangle.
		/// Rectangle values are ints, so each coordinate is truncated by integer division before it
		/// becomes a float. Multiplying before dividing keeps precision: with Width 64 the second
		/// point's x offset is 42*64/64 = 42.
		/// </summary>
		public static void Star(Graphics g, Rectangle r, Brush fillBrush, Pen borderPen)
		{
			var points = new[]
            {
                new PointF(r.X + r.Width/2, r.Y),
                new PointF(r.X + 42 * r.Width/64, r.Y + 19 * r.Height/64),
                new PointF(r.X + r.Width, r.Y + 22 * r.Height/64),
                new PointF(r.X + 48 * r.Width/64, r.Y + 38 * r.Height/64),
                new PointF(r.X + 52 * r.Width/64, r.Y + r.Height),
                new PointF(r.X + r.Width/2, r.Y + 52 * r.Height/64),
                new PointF(r.X + 12 * r.Width/64, r.Y + r.Height),
                new PointF(r.X + r.Width/4, r.Y + 38 * r.Height/64),
                new PointF(r.X, r.Y + 22 * r.Height/64),
                new PointF(r.X + 22 * r.Width/64, r.Y + 19 * r.Height/64)
            };

			g.FillPolygon(fillBrush, points);
			// The outline is drawn only for a positive pen width, so a zero-width pen yields a
			// fill with no border.
			if (borderPen.Width > 0)
				g.DrawPolygon(borderPen, points);
		}

		/// <summary>
		/// The bitmap matches the control's current size and belongs to the caller, who must
		/// dispose it.
		/// </summary>
		public static Bitmap ControlToBitmap(Control control)
		{
			var b = new Bitmap(control.Width, control.Height);
			control.DrawToBitmap(b, new Rectangle(0, 0, control.Width, control.Height));

			return b;
		}

		/// <summary>
		/// Values combine bitwise, so named mixes such as AllxBottomRight are simply
		/// TopLeft|TopRight|BottomLeft (7).
		/// </summary>
		[Flags]
		public enum Corners
		{
			None = 0,
			TopLeft = 0x01,
			TopRight = 0x02,
			BottomLeft = 0x04,
			BottomRight = 0x08,

			All = TopLeft | TopRight | BottomLeft | BottomRight,
			Tlbr = TopLeft | BottomRight,
			Trbl = TopRight | BottomLeft,
			Trbr = TopRight | BottomRight,
			Tlbl = TopLeft | BottomLeft,
			Trtl = TopRight | TopLeft,
			Brbl = BottomRight | BottomLeft,
			AllxBottomRight = All & ~BottomRight
		}

		/// <summary>
		/// Each rounded corner is an arc in a 2*radius square, with angles in degrees measured
		/// clockwise from the x-axis. Each square corner is two lines meeting at the rectangle's
		/// corner. Either way every corner ends at a radius offset, so the straight edges between
		/// corners always join. Example: for (0,0,100,50) with radius 10, the top-left arc's box is
		/// (0,0,20,20), and the top edge then runs from (10,0) to (90,0).
		/// </summary>
		public static GraphicsPath RoundRectangle(RectangleF r, int radius, Corners corners)
		{
			var x = r.X;
			var y = r.Y;
			var width = r.Width;
			var height = r.Height;

			var path = new GraphicsPath();
			path.StartFigure();

			if ((corners & Corners.TopLeft) != 0)
			{
				path.AddArc(new RectangleF(x, y, 2 * radius, 2 * radius), 180, 90);
			}
			else
			{
				path.AddLine(new PointF(x, y + radius), new PointF(x, y));
				path.AddLine(new PointF(x, y), new PointF(x + radius, y));
			}

			path.AddLine(new PointF(x + radius, y), new PointF(x + width - radius, y));

			if ((corners & Corners.TopRight) != 0)
			{
				path.AddArc(new RectangleF(x + width - (2 * radius), y, 2 * radius, 2 * radius), 270, 90);
			}
			else
			{
				path.AddLine(new PointF(x + width - radius, y), new PointF(x + width, y));
				path.AddLine(new PointF(x + width, y), new PointF(x + width, y + radius));
			}

			path.AddLine(new PointF(x + width, y + radius), new PointF(x + width, y + height - radius));

			if ((corners & Corners.BottomRight) != 0)
			{
				path.AddArc(new RectangleF(x + width - (2 * radius), y + height - (2 * radius), 2 * radius, 2 * radius), 0, 90);
			}
			else
			{
				path.AddLine(new PointF(x + width, y + height - radius), new PointF(x + width, y + height));
				path.AddLine(new PointF(x + width, y + height), new PointF(x + width - radius, y + height));
			}

			path.AddLine(new PointF(x + width - radius, y + height), new PointF(x + radius, y + height));

			if ((corners & Corners.BottomLeft) != 0)
			{
				path.AddArc(new RectangleF(x, y + height - (2 * radius), 2 * radius, 2 * radius), 90, 90);
			}
			else
			{
				path.AddLine(new PointF(x + radius, y + height), new PointF(x, y + height));
				path.AddLine(new PointF(x, y + height), new PointF(x, y + height - radius));
			}

			path.AddLine(new PointF(x, y + height - radius), new PointF(x, y + radius));
			// Closing the figure joins the left edge back to the starting point of the top-left
			// corner.
			path.CloseFigure();

			return path;
		}
	}
}
