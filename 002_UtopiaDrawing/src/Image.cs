/*
 * Image file helpers: saving as JPEG at a chosen quality, looking up an installed encoder by MIME
 * type, and loading a file into an in-memory bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace Utopia.Drawing
{
	public static class Image
	{
		public static void SaveJpeg(string filename, System.Drawing.Image image, int quality)
		{
			// Only 0 to 100 inclusive is accepted, before any encoder work begins.
			if (quality < 0 || quality > 100)
			{
				throw new ArgumentOutOfRangeException("quality", "JPEG Quality must be between 0-100.");
			}

			EncoderParameters encoderParams = new EncoderParameters(1);

			encoderParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);

			image.Save(filename, GetEncoderInfo("image/jpeg"), encoderParams);
		}

		public static ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			// Returns null when no installed encoder matches the MIME type exactly.
			return ImageCodecInfo.GetImageEncoders().FirstOrDefault(i => i.MimeType == mimeType);
		}

		public static System.Drawing.Image LoadImage(string filename)
		{
			using (var i = System.Drawing.Image.FromFile(filename))
			{
				// The copy stays usable after the file-loaded image is disposed when the using
				// block ends.
				return new Bitmap(i);
			}
		}
	}
}
