/*
 * Runs the text from the command line through each library and prints every result; with no
 * arguments the text is "Hello World". WebServer.Prepare comes first so the app domain holds its
 * application paths before System.Web is touched. PayPalServer.Start sends PayPal's post-back URL
 * to a local listener before Ipn calls it. The logging and IPN steps run between WebServer.Get or
 * Post and End, so HttpContext.Current holds a request while they run.
 */
using System;
using System.Drawing;
using System.IO;
using System.Security;
using Utopia.Compression;
using Utopia.Drawing;
using Utopia.Logging.Web;
using Utopia.Security;
using Utopia.Security.Cryptography;
using Utopia.Stubs;
using Utopia.Validation;
using Utopia.Web.Commerce.PayPal;
using Utopia.Web.Mvc;
using DrawingImage = Utopia.Drawing.Image;

namespace Utopia.Example
{
    /// <summary>
    /// Uses each of the six libraries on the text given on the command line, and prints what they
    /// computed.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Arguments are joined with single spaces, so `Program a b` works on "a b".
            var text = args.Length > 0 ? string.Join(" ", args) : "Hello World";
            WebServer.Prepare();
            PayPalServer.Start();

            var compressed = GZip.Compress(text);
            Console.WriteLine("Utopia: GZip {0} -> {1}", compressed, GZip.Decompress(compressed));
            Console.WriteLine("Utopia: CapWords: {0}", Format.CapWords(text));
            Console.WriteLine("Utopia: is an email address: {0}", Validate.EmailAddress(text));

            var jpeg = Path.Combine(Path.GetTempPath(), "utopia-example.jpg");
            // The bitmap, its Graphics and the path are disposed in reverse order when the block
            // ends.
            using (var bitmap = new Bitmap(200, 100))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var frame = Draw.RoundRectangle(new RectangleF(0, 0, 199, 99), 20, Draw.Corners.All))
            {
                graphics.Clear(Color.White);
                graphics.FillPath(Brushes.LightBlue, frame);
                Draw.Star(graphics, new Rectangle(50, 0, 100, 100), Brushes.Gold, Pens.Black);
                // A quality of 90 is in range; DrawingTests shows that 101 throws
                // ArgumentOutOfRangeException.
                DrawingImage.SaveJpeg(jpeg, bitmap, 90);
                float ratio;
                // As DrawingTests shows, a larger image is scaled by the smaller of the two
                // bound-to-size ratios: 400x200 into 100x100 gives 0.25 and 100x50.
                var fit = Resize.BestFit(bitmap.Size, new Size(120, 120), out ratio);
                Console.WriteLine("Utopia.Drawing: star in a rounded rectangle saved as {0}; best fit into 120x120: {1}x{2} (ratio {3})", jpeg, fit.Width, fit.Height, ratio);
            }

            // Decrypt needs the same password string to get the text back.
            var cipher = Rijndael.Encrypt(text, "password");
            Console.WriteLine("Utopia.Security: MD5 {0}", Md5.Hash(text));
            Console.WriteLine("Utopia.Security: Rijndael {0} -> {1}", cipher, Rijndael.Decrypt(cipher, "password"));
            Console.WriteLine("Utopia.Security: random password {0}", RandomPassword.Generate(8, 12, false));

            Log.Initialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config"));
            Log.Info(text);
            // Log.Error runs inside this GET, so, as LogTests shows, the request's details are
            // attached to it; End then clears HttpContext.Current.
            WebServer.Get("/example");
            Log.Error("Inside a request: {0}", text);
            WebServer.End();

            // Escaping keeps quotes and angle brackets in the text from breaking the anchor markup
            // that GetAttributes parses.
            var escaped = SecurityElement.Escape(text);
            foreach (var attribute in Utopia.Web.Html.GetAttributes("<a href=\"/\" title=\"" + escaped + "\">" + escaped + "</a>"))
            {
                Console.WriteLine("Utopia.Web: attribute {0} = {1}", attribute.Key, attribute.Value);
            }
            // Nothing marks EXAMPLE-1 paid, so the local listener answers INVALID to the post-back
            // and the payment prints as not verified.
            WebServer.Post("/ipn", "txn_id=EXAMPLE-1&payment_status=Completed&item_name=Example+item");
            var ipn = new Ipn();
            var verified = ipn.AuthenticateTransaction();
            Console.WriteLine("Utopia.Web: PayPal IPN for {0}: {1} ({2})", ipn.ItemName, verified ? "payment verified" : "payment not verified", ipn.AuthenticationResponse);

            // No End follows the POST, so the helper is built inside that request and not a fresh
            // GET of /.
            var html = WebServer.Html(text);
            Console.WriteLine("Utopia.Web.Mvc: {0}", html.Utopia().TextBox().Id("text").Value(text).ToHtmlString());
            Console.WriteLine("Utopia.Web.Mvc: {0}", html.Utopia().JqGrid("example").Caption(text).Columns(c => c.Add("text")).ToHtmlString());
        }
    }
}
