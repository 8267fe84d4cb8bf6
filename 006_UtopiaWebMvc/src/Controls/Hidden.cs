/*
 * Renders a hidden input, taking name and id from a bound expression or else only from explicitly
 * set attributes.
 */
using System;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;

namespace Utopia.Web.Mvc.Controls
{
    public class Hidden<TModel> : HtmlControl<Hidden<TModel>, TModel>, IHtmlString
    {
        public Hidden(HtmlHelper<TModel> htmlHelper) : base(htmlHelper)
        {
        }

        public Hidden<TModel> Value(string value)
        {
            Attributes["value"] = value;

            return this;
        }

        public Hidden<TModel> For<TValue>(Expression<Func<TModel, TValue>> expression)
        {
            Tag = Helper.HiddenFor(expression);

            return this;
        }

        public string ToHtmlString()
        {
            if (Tag == null)
            {
                // The marker name makes the helper's name and id attributes removable in
                // GetAttributes.
                Tag = Helper.Hidden(UndefinedValue);
            }

            return Html.CreateTag("input", GetAttributes()).ToHtmlString();
        }
    }
}
