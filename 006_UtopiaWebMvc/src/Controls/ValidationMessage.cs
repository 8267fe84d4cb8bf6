/*
 * Renders a validation message span, bound to an expression or using explicit text. When the span
 * carries the error class, its text is wrapped in an inner span.
 */
using System;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;

namespace Utopia.Web.Mvc.Controls
{
    public class ValidationMessage<TModel> : HtmlControl<ValidationMessage<TModel>, TModel>, IHtmlString
    {
        public ValidationMessage(HtmlHelper<TModel> htmlHelper) : base(htmlHelper)
        {
        }

        public ValidationMessage<TModel> Text(string text)
        {
            Attributes["innerHtml"] = text;

            return this;
        }

        public ValidationMessage<TModel> For<TValue>(Expression<Func<TModel, TValue>> expression)
        {
            Tag = Helper.ValidationMessageFor(expression);

            return this;
        }

        public string ToHtmlString()
        {
            if (Tag == null)
            {
                Tag = Helper.ValidationMessage(UndefinedValue);
            }

            var attributes = GetAttributes();

            var html = Html.CreateTag("span", attributes);

            // Expects a class attribute to be present; the error case is detected by the class
            // name.
            return (attributes["class"].ToString().Contains("field-validation-error") ? FormatServerError(html.ToString()) : html).ToHtmlString();
        }

        private static MvcHtmlString FormatServerError(string html)
        {
            // From "<span class=\"x\">Required</span>", start is the index just past the first
            // '>'.
            int start  = html.IndexOf('>') + 1;
            // Searching from the '>' finds the closing tag, so the text between is "Required".
            int end    = html.IndexOf('<', start - 1);

            // An empty message gives an empty inner span.
            string innerHtml = "<span>" + html.Substring(start, end - start) + "</span>";

            string formattedHtml = html.Substring(0, start) + innerHtml + html.Substring(end, html.Length - end);

            return MvcHtmlString.Create(formattedHtml);
        }
    }
}
