/*
 * Checks the fluent control builders reached through Utopia() on an HtmlHelper<Order> built by
 * WebServer.Html, comparing each builder's exact markup. xUnit builds a new instance for each
 * test, so each test gets a fresh helper over a model whose "&" in Name, Id and Size show how
 * values are encoded and chosen. Output that spans several lines is compared after CRLF is turned
 * into LF. The class shares the "Web" collection with LogTests so that the two never run in
 * parallel.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using Utopia.Stubs;
using Utopia.Web.Mvc;
using Utopia.Web.Mvc.Controls;
using Xunit;

namespace Utopia.Tests
{
    /// <summary>
    /// The dropdown test lists these values, and Large is the model's value.
    /// </summary>
    public enum Kind { Small, Large }

    public class Order
    {
        public string Name { get; set; }
        public string Secret { get; set; }
        public int Id { get; set; }
        public Kind Size { get; set; }
    }

    /// <summary>
    /// Tests in this collection do not run in parallel with LogTests, which also sets the current
    /// request.
    /// </summary>
    [Collection("Web")]
    public class MvcTests
    {
        private readonly HtmlHelper<Order> _html;
        private readonly ControlFactory<Order> _utopia;

        /// <summary>
        /// Because each test has its own instance, the model error added in one test does not carry
        /// into another.
        /// </summary>
        public MvcTests()
        {
            WebServer.Prepare();
            _html = WebServer.Html(new Order { Name = "Ann & Co", Secret = "pw", Id = 7, Size = Kind.Large });
            _utopia = _html.Utopia();
        }

        [Fact]
        public void InputsRenderFromTheModelOrAlone()
        {
            // For takes the id, the name and the value from the model, HTML-encoding the value.
            // Value on the next line replaces the model value.
            Assert.Equal("<input id=\"Name\" name=\"Name\" type=\"text\" value=\"Ann &amp; Co\" />", _utopia.TextBox().For(m => m.Name).ToHtmlString());
            Assert.Equal("<input id=\"Name\" name=\"Name\" type=\"text\" value=\"Bob\" />", _utopia.TextBox().For(m => m.Name).Value("Bob").ToHtmlString());
            // JQueryUi adds the two widget classes. In the expected strings, attributes appear in
            // alphabetical order.
            Assert.Equal("<input class=\"ui-widget-content ui-corner-all\" type=\"text\" value=\"v\" />", _utopia.TextBox().Value("v").JQueryUi().ToHtmlString());
            // A password box bound to Secret renders no value, so "pw" never appears.
            Assert.Equal("<input class=\"ui-widget-content ui-corner-all\" id=\"Secret\" name=\"Secret\" type=\"password\" />", _utopia.Password().For(m => m.Secret).JQueryUi().ToHtmlString());
            Assert.Equal("<input type=\"password\" value=\"p\" />", _utopia.Password().Value("p").ToHtmlString());
            // Only the end of the tag is checked, so anything before id is allowed.
            Assert.Contains("id=\"Id\" name=\"Id\" type=\"hidden\" value=\"8\" />", _utopia.Hidden().For(m => m.Id).Value("8").ToHtmlString());
            // With neither For nor Value, a builder renders only its type.
            Assert.Equal("<input type=\"text\" />", _utopia.TextBox().ToHtmlString());
            Assert.Equal("<input type=\"password\" />", _utopia.Password().ToHtmlString());
            Assert.Equal("<input type=\"hidden\" />", _utopia.Hidden().ToHtmlString());
        }

        [Fact]
        public void SettersOverrideWhatTheHelperMade()
        {
            // Setters called after For replace what the helper made: Id("i") replaces the id and
            // Attribute("name", "n") replaces the name.
            Assert.Equal("<input class=\"c\" data-x=\"1\" id=\"i\" name=\"n\" style=\"s\" title=\"t\" type=\"text\" value=\"Ann &amp; Co\" />",
                _utopia.TextBox().For(m => m.Name).Attribute("data-x", 1).Class("c").Id("i").Style("s").Title("t").Attribute("name", "n").ToHtmlString());
            // Class replaces the JQueryUi classes rather than adding to them.
            Assert.Equal("<input class=\"x\" type=\"text\" />", _utopia.TextBox().JQueryUi().Class("x").ToHtmlString());
        }

        [Fact]
        public void LabelsNameAFieldOrAnId()
        {
            // The label's text defaults to the property name, and Text replaces it.
            Assert.Equal("<label for=\"Name\">Name</label>", _utopia.Label().For(m => m.Name).ToHtmlString());
            Assert.Equal("<label for=\"Name\">Full name</label>", _utopia.Label().For(m => m.Name).Text("Full name").ToHtmlString());
            // For given a plain string names the id directly, and the text is HTML-encoded.
            Assert.Equal("<label for=\"x\">A &lt; B</label>", _utopia.Label().For("x").Text("A < B").ToHtmlString());
        }

        [Fact]
        public void ValidationMessageWrapsAModelStateError()
        {
            // With no error, the span is empty and carries the valid class. After AddModelError it
            // carries the error class and wraps the message, and Text replaces the message.
            Assert.Equal("<span class=\"field-validation-valid\" data-valmsg-for=\"Name\" data-valmsg-replace=\"true\"></span>", _utopia.ValidationMessage().For(m => m.Name).ToHtmlString());
            _html.ViewContext.ViewData.ModelState.AddModelError("Name", "Bad name");
            Assert.Equal("<span class=\"field-validation-error\" data-valmsg-for=\"Name\" data-valmsg-replace=\"true\"><span>Bad name</span></span>", _utopia.ValidationMessage().For(m => m.Name).ToHtmlString());
            Assert.Equal("<span class=\"field-validation-error\" data-valmsg-for=\"Name\" data-valmsg-replace=\"true\"><span>Check it</span></span>", _utopia.ValidationMessage().For(m => m.Name).Text("Check it").ToHtmlString());
        }

        [Fact]
        public void ForEnumListsEachValueAndSelectsTheModels()
        {
            // An empty option comes first, then each enum name in declaration order, with the
            // model's Large selected. The required attributes are present because the non-nullable
            // enum property counts as required.
            Assert.Equal("<select data-val=\"true\" data-val-required=\"The Size field is required.\" id=\"Size\" name=\"Size\"><option value=\"\"></option>\r\n"
                + "<option value=\"Small\">Small</option>\r\n<option selected=\"selected\" value=\"Large\">Large</option></select>",
                _utopia.DropDownList().ForEnum(m => m.Size).ToHtmlString());
        }

        [Fact]
        public void ImageIsLinkedOnlyWhenGivenALink()
        {
            // Height adds the given unit to the number, while Width is written bare.
            Assert.Equal("<img alt=\"A\" height=\"50px\" src=\"/a.png\" width=\"20\" />", _utopia.Image().Source("/a.png").Alternate("A").Height(50, "px").Width(20).ToHtmlString());
            // Link wraps the img tag in an anchor; without Link it stands alone.
            Assert.Equal("<a href=\"/home\"><img src=\"/a.png\" /></a>", _utopia.Image().Source("/a.png").Link("/home").ToHtmlString());
        }

        [Fact]
        public void JqGridRendersItsOptions()
        {
            // The name "orders" gives the ids "orders-grid" and "orders-grid-pager".
            var grid = _utopia.JqGrid("orders").Caption("Orders").Pager().DataType(JqGridDataType.Json).PageSize(10).PageSizeList(10, 20)
                .ShowRecordCount().OnDoubleClickRow("edit").CollapseButton()
                .Columns(c =>
                {
                    // A column given only a name gets index = name, width 150 and align left;
                    // Hidden adds hidden: true.
                    c.Add("id").Hidden();
                    // Index sets index to "n", but sortname still uses the column's name, "name".
                    c.Add("name").Caption("Name").Width(200).Alignment(Alignment.Right).Index("n").SortBy(SortOrder.Desc);
                });
            Assert.Equal("<table id=\"orders-grid\"></table>\n<div id=\"orders-grid-pager\"></div>\n<script type=\"text/javascript\">\n$('#orders-grid').jqGrid({\n"
                + "caption: 'Orders',\npager: '#orders-grid-pager',\ndatatype: 'json',\nrowNum: 10,\nrowList: [10, 20],\nviewrecords: true,\n"
                + "recordtext: 'Total Records: {2}',\nondblClickRow: edit,\ncolNames: ['id', 'Name'],\n"
                + "colModel: [{name: 'id', index: 'id', width: 150, align: 'left', hidden: true},\n{name: 'name', index: 'n', width: 200, align: 'right'}],\n"
                + "sortname: 'name',\nsortorder: 'desc',\nhidegrid: true\n});\n</script>\n", grid.ToHtmlString().Replace("\r\n", "\n"));

            // A data type given as a string is written unquoted. Without CollapseButton, hidegrid
            // is false, and without Pager or SortBy those options are left out.
            var plain = _utopia.JqGrid("g").DataType("load").Columns(c => c.Add("a")).ToHtmlString().Replace("\r\n", "\n");
            Assert.Contains("datatype: load,", plain);
            Assert.Contains("hidegrid: false\n", plain);
            Assert.DoesNotContain("pager", plain);
            Assert.DoesNotContain("sortname", plain);

            var quoted = _utopia.JqGrid("q").Caption("Ann's").ShowRecordCount("Ann's {2}").Columns(c => c.Add("a").Caption("Ann's")).ToHtmlString();
            Assert.Contains("caption: 'Ann\\u0027s'", quoted);
            Assert.Contains("recordtext: 'Ann\\u0027s {2}'", quoted);
            Assert.Contains("colNames: ['Ann\\u0027s']", quoted);
        }

        [Fact]
        public void QikTabMarksTheActiveTab()
        {
            // ActiveTab counts from zero, so 1 marks the second tab.
            var tabs = _utopia.QikTab().ActiveTab(1).Tabs(t =>
            {
                // A plain string is written as given, without encoding, just like the
                // MvcHtmlString below.
                t.Add("<a href=\"/a\">A</a>").Id("t1");
                t.Add(MvcHtmlString.Create("<b>B</b>"));
            });
            Assert.Equal("<nav class=\"tabs\">\n<ul>\n<li id=\"t1\"><a href=\"/a\">A</a></li>\n<li class=\"active\"><b>B</b></li>\n</ul>\n</nav>\n", tabs.ToHtmlString().Replace("\r\n", "\n"));
            // Without ActiveTab, the first tab is active. Index 2 of the split lines is the first
            // li, after nav and ul.
            Assert.StartsWith("<li class=\"active\">", _utopia.QikTab().Tabs(t => t.Add("x")).ToHtmlString().Split('\n')[2]);
        }

        [Fact]
        public void CreateTagRendersSelfClosingAndNormalTags()
        {
            Assert.Equal("<img src=\"x\" />", Html.CreateTag("img", new Dictionary<string, object> { { "src", "x" } }).ToHtmlString());
            // An "innerHtml" entry becomes the element's content and is HTML-encoded by default.
            // Passing false, as in the next line, writes it raw.
            Assert.Equal("<p class=\"c\">&lt;b&gt;</p>", Html.CreateTag("p", new Dictionary<string, object> { { "class", "c" }, { "innerHtml", "<b>" } }).ToHtmlString());
            Assert.Equal("<p><b></p>", Html.CreateTag("p", new Dictionary<string, object> { { "innerHtml", "<b>" } }, false).ToHtmlString());
            // An empty dictionary still gives a div with a closing tag; only img self-closes here.
            Assert.Equal("<div></div>", Html.CreateTag("div", new Dictionary<string, object>()).ToHtmlString());
        }
    }
}
