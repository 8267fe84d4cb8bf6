/*
 * Builds a select element, either from an enum-typed model property or from a default helper call.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;

namespace Utopia.Web.Mvc.Controls
{
    public class DropDownList<TModel> : HtmlControl<DropDownList<TModel>, TModel>, IHtmlString
    {
        public DropDownList(HtmlHelper<TModel> htmlHelper) : base(htmlHelper)
        {
        }

        public DropDownList<TModel> ForEnum<TValue>(Expression<Func<TModel, TValue>> expression)
        {
            // Metadata supplies the property's declared type, which may be a nullable enum.
            var metadata   = ModelMetadata.FromLambdaExpression(expression, Helper.ViewData);
            
            // Unwrapping the nullable lets an int?-style enum property list the values of its
            // underlying enum.
            var enumValues = Enum.GetValues(GetEnumType(metadata)).Cast<TValue>();

            // Text and value are both the member name, so Center gives option text and value
            // "Center".
            var list       = enumValues.Select(i => new SelectListItem { Text = i.ToString(), Value = i.ToString() }).ToList();

            // A blank first option leaves the list with an empty choice before any enum value.
            list.Insert(0, new SelectListItem {Text = "", Value = ""});

            Tag = Helper.DropDownListFor(expression, list);

            return this;
        }

        public string ToHtmlString()
        {
            if (Tag == null)
            {
                // Without ForEnum, the helper is called with the marker name, and GetAttributes
                // drops any attribute carrying that marker.
                Tag = Helper.DropDownList(UndefinedValue);
            }

            // Passes false so any innerHtml entry goes in as markup without being encoded.
            return Html.CreateTag("select", GetAttributes(), false).ToHtmlString();
        }

        private static Type GetEnumType(ModelMetadata modelMetadata)
        {
            var type = modelMetadata.ModelType;

            return Nullable.GetUnderlyingType(type) ?? type;
        }
    }
}
