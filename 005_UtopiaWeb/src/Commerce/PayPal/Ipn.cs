using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace Utopia.Web.Commerce.PayPal
{
	public class Ipn : PaymentProcessor
	{
		public Ipn()
		{
			// Populates the fields from the posted form at construction, so the request must be a
			// form POST from PayPal.
			ProcessVariables(HttpContext.Current.Request.Form);
		}

		public override bool AuthenticateTransaction()
		{
			//Post back to either sandbox or live
			var bytes = HttpContext.Current.Request.BinaryRead(HttpContext.Current.Request.ContentLength);
			// The raw body is echoed back unchanged with the validate command appended, so PayPal
			// can compare it against what it sent.
			var strRequest = Encoding.ASCII.GetString(bytes) + "&cmd=_notify-validate";
			//Send it back to the paypal server for validation
			var request = (HttpWebRequest)WebRequest.Create(PayPalServerUrl);

			//Set values for the request back
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded";
			request.ContentLength = strRequest.Length;

			//Send the request to PayPal and get the response
			using (var streamOut = new StreamWriter(request.GetRequestStream(), Encoding.ASCII))
			{
				streamOut.Write(strRequest);
			}

			var streamIn = request.GetResponse().GetResponseStream();
			if (streamIn != null)
			{
				using (var streamRead = new StreamReader(streamIn))
				{
					AuthenticationResponse = streamRead.ReadToEnd();
				}
			}

			// Only an exact "VERIFIED" passes; any other reply, or no response stream, fails.
			return AuthenticationResponse == "VERIFIED";
		}
	}
}
