/*
 * Makes the control factory available in views as Html.Utopia(), bound to that view's helper.
 */
using System.Web.Mvc;
using Utopia.Web.Mvc.Controls;

namespace Utopia.Web.Mvc
{
    public static class HtmlHelperExtension
    {
        public static ControlFactory<TModel> Utopia<TModel>(this HtmlHelper<TModel> htmlHelper)
        {
            return new ControlFactory<TModel>(htmlHelper);
        }
    }
}
