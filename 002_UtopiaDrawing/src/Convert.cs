/*
 * Helpers that turn one drawing value into another: a colour into its opposite-shifted
 * counterpart, and a ContentAlignment into the StringFormat that places text the same way. Both
 * methods are independent and keep no state.
 */
using System;
using System.Drawing;

namespace Utopia.Drawing
{
	public static class Convert
	{
		/// <summary>
		/// Shifts each colour channel by half its range and wraps, leaving alpha unchanged. For
		/// example, R=200 gives (200+128)%256 = 72, and R=0 gives 128.
		/// </summary>
		public static Color InvertColor(Color color)
		{
			return Color.FromArgb(color.A, (color.R + 128) % 256, (color.G + 128) % 256, (color.B + 128) % 256);
		}

		/// <summary>
		/// The returned StringFormat is a new disposable object owned by the caller. LineAlignment
		/// sets the vertical placement and Alignment sets the horizontal one. Any value outside the
		/// nine single-position cases, such as combined flags, leaves the default format.
		/// </summary>
		public static StringFormat ContentAlignmentToStringFormat(ContentAlignment contentAlignment)
		{
			StringFormat stringFormat = new StringFormat();

			switch (contentAlignment)
			{
				case ContentAlignment.MiddleCenter:
					stringFormat.LineAlignment = StringAlignment.Center;
					stringFormat.Alignment = StringAlignment.Center;
					break;
				case ContentAlignment.MiddleLeft:
					stringFormat.LineAlignment = StringAlignment.Center;
					stringFormat.Alignment = StringAlignment.Near;
					break;
				case ContentAlignment.MiddleRight:
					stringFormat.LineAlignment = StringAlignment.Center;
					stringFormat.Alignment = StringAlignment.Far;
					break;
				case ContentAlignment.TopCenter:
					stringFormat.LineAlignment = StringAlignment.Near;
					stringFormat.Alignment = StringAlignment.Center;
					break;
				case ContentAlignment.TopLeft:
					stringFormat.LineAlignment = StringAlignment.Near;
					stringFormat.Alignment = StringAlignment.Near;
					break;
				case ContentAlignment.TopRight:
					stringFormat.LineAlignment = StringAlignment.Near;
					stringFormat.Alignment = StringAlignment.Far;
					break;
				case ContentAlignment.BottomCenter:
					stringFormat.LineAlignment = StringAlignment.Far;
					stringFormat.Alignment = StringAlignment.Center;
					break;
				case ContentAlignment.BottomLeft:
					stringFormat.LineAlignment = StringAlignment.Far;
					stringFormat.Alignment = StringAlignment.Near;
					break;
				case ContentAlignment.BottomRight:
					stringFormat.LineAlignment = StringAlignment.Far;
					stringFormat.Alignment = StringAlignment.Far;
					break;
			}

			return stringFormat;
		}
	}
}
