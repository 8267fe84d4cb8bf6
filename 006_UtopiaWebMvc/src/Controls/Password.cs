/*
 * Renders a password input, bound to an expression or built only from explicit attributes, with
 * optional jQuery UI styling.
 */
using System;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;

namespace Utopia.Web.Mvc.Controls
{
    public class Password<TModel> : HtmlControl<Password<TModel>, TModel>, IHtmlString
    {
        public Password(HtmlHelper<TModel> htmlHelper) : base(htmlHelper)
        {
        }

        public Password<TModel> JQueryUi()
        {
            // Adds the jQuery UI widget and corner classes to the class attribute.
            Utopia.Web.Html.AddCssClasses(Attributes, "ui-widget-content ui-corner-all");

            return this;
        }

        public Password<TModel> Value(string value)
        {
            Attributes["value"] = value;

            return this;
        }

        public Password<TModel> For<TValue>(Expression<Func<TModel, TValue>> expression)
        {
            Tag = Helper.PasswordFor(expression);

            return this;
        }

        public string ToHtmlString()
        {
            if (Tag == null)
            {
                // With no expression bound, the helper gets the marker name, and attributes
                // holding the marker are dropped before rendering.
                Tag = Helper.Password(UndefinedValue);
            }

            return Html.CreateTag("input", GetAttributes()).ToHtmlString();
        }
    }
}
