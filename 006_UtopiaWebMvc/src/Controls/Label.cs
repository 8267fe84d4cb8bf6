/*
 * Renders a label whose for value and text come from a bound expression or from explicit calls.
 */
using System;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;

namespace Utopia.Web.Mvc.Controls
{
    public class Label<TModel> : HtmlControl<Label<TModel>, TModel>, IHtmlString
    {
        public Label(HtmlHelper<TModel> htmlHelper) : base(htmlHelper)
        {
        }

        public Label<TModel> For(string id)
        {
            // A plain target id, used when no expression is bound.
            Attributes["for"] = id;

            return this;
        }

        public Label<TModel> For<TValue>(Expression<Func<TModel, TValue>> expression)
        {
            Tag = Helper.LabelFor(expression);

            return this;
        }

        public Label<TModel> Text(string text)
        {
            // innerHtml is a pseudo-attribute that CreateTag takes out and encodes as the
            // element's content.
            Attributes["innerHtml"] = text;

            return this;
        }

        public string ToHtmlString()
        {
            if (Tag == null)
            {
                // The marker name marks helper attributes that GetAttributes removes.
                Tag = Helper.Label(UndefinedValue);
            }

            return Html.CreateTag("label", GetAttributes()).ToHtmlString();
        }
    }
}
