/*
 * Computes scaled sizes that keep an image's aspect ratio. BestFit and Zoom each choose a target
 * box and pass it to ResizeAspect, which returns the final size and reports the scale factor
 * through the out parameter.
 */
using System;
using System.Drawing;

namespace Utopia.Drawing
{
	public static class Resize
	{
		public static Size BestFit(Size original, Size target, out float ratio)
		{
			return BestFit(original, target, Size.Empty, out ratio);
		}

		public static Size BestFit(Size original, Size target, Size margin, out float ratio)
		{
			// use the smaller of Target and Original width and height
			// then remove the margin for best fit.
			var maxTargetWidth = original.Width > target.Width ? target.Width : original.Width;
			// Taking the minimum means the result is never larger than the original, so small
			// images are not enlarged.
			var maxTargetHeight = original.Height > target.Height ? target.Height : original.Height;
			maxTargetWidth -= margin.Width;
			maxTargetHeight -= margin.Height;

			return ResizeAspect(original, new SizeF(maxTargetWidth, maxTargetHeight), out ratio);
		}

		public static Size Zoom(Size original, float zoom, out float ratio)
		{
			// Truncating here lowers the reported ratio a little: width 333 at zoom 0.5 becomes
			// 166, giving a ratio of about 0.4985.
			var newWidth = (int)(original.Width * zoom);
			var newHeight = (int)(original.Height * zoom);

			return ResizeAspect(original, new SizeF(newWidth, newHeight), out ratio);
		}

		private static Size ResizeAspect(Size original, SizeF target, out float ratio)
		{
			// The smaller scale keeps both dimensions inside the target. For example, 400x200 into
			// 100x100 uses min(0.25, 0.5) = 0.25, which gives 100x50 after truncation.
			var r = Math.Min(target.Width / original.Width, target.Height / original.Height);
			ratio = r;

			return new Size((int)(original.Width * r), (int)(original.Height * r));
		}
	}
}
