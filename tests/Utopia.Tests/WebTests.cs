/*
 * Drives the HTML helpers and the PayPal IPN and PDT classes through stub web and PayPal servers.
 * Each test makes a request on the stub web server, builds the object that reads it, and checks
 * what it parsed and what verification returned. The constructor prepares both stubs before every
 * test through static calls, and the Web collection keeps these tests from running in parallel
 * with each other.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Utopia.Stubs;
using Utopia.Web;
using Utopia.Web.Commerce.PayPal;
using Xunit;

namespace Utopia.Tests
{
    [Collection("Web")]
    public class WebTests
    {
        /// <summary>
        /// This is a URL-encoded notification body. The {0} gives each test its own transaction id,
        /// and the assertions show %40, %3A, %2C and + decoded.
        /// </summary>
        private const string Notification = "txn_id=IPN-{0}&txn_type=web_accept&payment_status=Completed&payment_date=10%3A00%3A00+Dec+13%2C+2026+PST"
            + "&mc_gross=19.95&mc_fee=0.88&item_name=Blue+Widget&item_number=W-1&quantity=2&business=shop%40example.com"
            + "&receiver_id=R1&receiver_email=shop%40example.com&payer_id=P1&payer_status=verified&first_name=Ann&last_name=Lee"
            + "&address_street=1+Main+St&address_city=Springfield&address_zip=12345&address_country_code=US&payer_email=ann%40example.com";

        public WebTests()
        {
            WebServer.Prepare();
            PayPalServer.Start();
        }

        [Fact]
        public void GetAttributesReadsAttributesAndInnerHtml()
        {
            var attributes = Html.GetAttributes("<a href=\"/x\" class=\"b\">Text &amp; more</a>");
            // Attributes come back with an "innerHtml" entry whose entities are decoded. Children
            // are joined by \r\n, and a self-closing tag gives "".
            Assert.Equal(new Dictionary<string, object> { { "href", "/x" }, { "class", "b" }, { "innerHtml", "Text & more" } }, attributes);

            var nested = Html.GetAttributes("<ul id=\"l\"><li>1</li><li>2</li></ul>");
            Assert.Equal("<li>1</li>\r\n<li>2</li>", nested["innerHtml"]);
            Assert.Equal("", Html.GetAttributes("<br />")["innerHtml"]);
        }

        [Fact]
        public void AddCssClassesAddsOnlyNewClasses()
        {
            var attributes = new Dictionary<string, object>();
            Html.AddCssClasses(attributes, "a b");
            Assert.Equal("a b", attributes["class"]);
            // Only classes not already present are appended, in order, so "b c a d" adds just c
            // and d.
            Html.AddCssClasses(attributes, "b c a d");
            Assert.Equal("a b c d", attributes["class"]);
        }

        [Fact]
        public void IpnReadsTheNotificationAndVerifiesOnlyAPaidOne()
        {
            var unpaid = string.Format(Notification, 1);
            WebServer.Post("/ipn", unpaid);
            // The notification is posted before the Ipn is built, and the properties below reflect
            // the posted body.
            var ipn = new Ipn();

            Assert.Equal("IPN-1", ipn.TransactionId);
            Assert.Equal("web_accept", ipn.TransactionType);
            Assert.Equal("10:00:00 Dec 13, 2026 PST", ipn.PaymentDate);
            Assert.Equal("19.95", ipn.PaymentGross);
            Assert.Equal("0.88", ipn.PaymentFee);
            Assert.Equal("Blue Widget", ipn.ItemName);
            Assert.Equal("W-1", ipn.ItemNumber);
            Assert.Equal("2", ipn.Quantity);
            Assert.Equal("R1", ipn.ReceiverId);
            Assert.Equal("shop@example.com", ipn.ReceiverEmail);
            Assert.Equal("shop@example.com", ipn.Business);
            Assert.Equal("P1", ipn.Customer.Id);
            Assert.Equal("verified", ipn.Customer.Status);
            Assert.Equal("Ann", ipn.Customer.FirstName);
            Assert.Equal("Lee", ipn.Customer.LastName);
            Assert.Equal("1 Main St", ipn.Customer.Address);
            Assert.Equal("Springfield", ipn.Customer.City);
            Assert.Equal("12345", ipn.Customer.ZipCode);
            Assert.Equal("US", ipn.Customer.CountryCode);
            Assert.Equal("ann@example.com", ipn.Customer.Email);
            // The body has no company field, so Company stays null.
            Assert.Null(ipn.Customer.Company);
            Assert.True(ipn.PaymentCompleted);

            // An unmarked notification fails verification with INVALID. A marked one, checked by a
            // new instance with Sandbox set, returns VERIFIED.
            Assert.False(ipn.AuthenticateTransaction());
            Assert.Equal("INVALID", ipn.AuthenticationResponse);

            var paid = string.Format(Notification, 2);
            PayPalServer.MarkNotificationPaid(paid);
            WebServer.Post("/ipn", paid);
            ipn = new Ipn { Sandbox = true };
            Assert.True(ipn.AuthenticateTransaction());
            Assert.Equal("VERIFIED", ipn.AuthenticationResponse);
        }

        [Fact]
        public void PdtFillsItsPropertiesOnlyFromASuccess()
        {
            WebServer.Get("/thanks");
            var pdt = new Pdt { IdentityToken = "token" };
            // With no tx parameter, verification fails and no response is stored.
            Assert.False(pdt.AuthenticateTransaction());
            Assert.Null(pdt.AuthenticationResponse);

            // The same instance now sees the tx, so the request is read when
            // AuthenticateTransaction runs. An unpaid transfer answers FAIL and leaves the
            // properties null.
            WebServer.Get("/thanks", "tx=PDT-1");
            Assert.False(pdt.AuthenticateTransaction());
            Assert.StartsWith("FAIL\n", pdt.AuthenticationResponse);
            Assert.Null(pdt.Customer);
            Assert.Null(pdt.TransactionId);

            PayPalServer.MarkTransferPaid("PDT-1", "token", new NameValueCollection
            {
                { "txn_id", "PDT-1" }, { "payment_status", "Completed" }, { "item_name", "Blue Widget = 2 & more" }, { "first_name", "Ann" }
            });
            // Once the transfer is marked paid under the same token, SUCCESS fills the properties,
            // and the "=" and "&" in item_name survive parsing.
            Assert.True(pdt.AuthenticateTransaction());
            Assert.StartsWith("SUCCESS\n", pdt.AuthenticationResponse);
            Assert.Equal("PDT-1", pdt.TransactionId);
            Assert.Equal("Blue Widget = 2 & more", pdt.ItemName);
            Assert.Equal("Ann", pdt.Customer.FirstName);
            Assert.True(pdt.PaymentCompleted);
        }
    }
}
