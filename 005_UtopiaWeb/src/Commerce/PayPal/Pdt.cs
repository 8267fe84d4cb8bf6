using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace Utopia.Web.Commerce.PayPal
{
	public class Pdt : PaymentProcessor
	{
		/// <summary>
		/// PayPal identity token (get from Profile/Website payments, and enable Payment Data Transfer
		/// </summary>
		public string IdentityToken { get; set; }

		/// <summary>
		/// This authenticates the transaction by calling back to PayPal and sending the PDT token
		/// from the query string. The response starts with SUCCESS if the validation completes, followed
		/// by the payment infomation.
		/// </summary>
		/// <returns>True/false</returns>
		public override bool AuthenticateTransaction()
		{
			// Without a tx value there is nothing to verify, so PayPal is not called.
			if (HttpContext.Current.Request.QueryString["tx"] == null)
				return false;

			var strRequest = string.Format("cmd=_notify-synch&tx={0}&at={1}",
				HttpUtility.UrlEncode(HttpContext.Current.Request.QueryString["tx"]),
				HttpUtility.UrlEncode(IdentityToken));

			//Post back to either sandbox or live
			var objRequest = (HttpWebRequest)WebRequest.Create(PayPalServerUrl);

			//Set values for the request back
			objRequest.Method = "POST";
			objRequest.ContentType = "application/x-www-form-urlencoded";
			// Char count equals byte count because the body is ASCII with URL-encoded values.
			objRequest.ContentLength = strRequest.Length;

			using (var streamOut = new StreamWriter(objRequest.GetRequestStream(), Encoding.ASCII))
			{
				streamOut.Write(strRequest);
			}

			var streamIn = objRequest.GetResponse().GetResponseStream();

			if (streamIn != null)
			{
				using (var streamRead = new StreamReader(streamIn))
				{
					AuthenticationResponse = streamRead.ReadToEnd();
				}
			}

			if (string.IsNullOrEmpty(AuthenticationResponse) || !AuthenticationResponse.StartsWith("SUCCESS"))
				return false;

			// Drops "SUCCESS" (7 chars) plus the newline after it. The trailing newline is trimmed
			// so the last line is a real field.
			ParseResponse(AuthenticationResponse.Remove(0, 8).TrimEnd('\n'));

			return true;
		}

		private void ParseResponse(string response)
		{
			// New line characters delimit the fields that come after SUCCESS
			var lines = response.Split('\n');

			var variables = new System.Collections.Specialized.NameValueCollection();
			// Lines without exactly one '=' are skipped. "first_name=Jane" is kept, but "a=b=c" or
			// a bare line is dropped.
			foreach (var arr in from p in lines select p.Split('=') into arr where arr.Length == 2 select arr)
			{
				variables.Add(arr[0], HttpUtility.UrlDecode(arr[1]));
			}
			// Fields are parsed from the verified PDT reply, not from the query string.
			ProcessVariables(variables);
		}
	}
}
