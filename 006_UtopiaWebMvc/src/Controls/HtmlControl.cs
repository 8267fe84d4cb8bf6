using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Utopia.Extensions;

namespace Utopia.Web.Mvc.Controls
{
    /// <summary>
    /// Holds the fluent attribute state shared by every control. Setters store values in Attributes
    /// and return the concrete control type, so chains keep their subtype methods. A control that
    /// binds an expression keeps the MVC helper's output in Tag. At render time GetAttributes reads
    /// that tag's attributes, drops empty and marker values, and merges in the explicit ones.
    /// </summary>
    public abstract class HtmlControl<TControl, TModel> where TControl : HtmlControl<TControl, TModel>, IHtmlString
    {
        /// <summary>
        /// Fixed marker used as the field name when no expression is bound, so helper-generated
        /// attributes holding it can be recognised and removed.
        /// </summary>
        protected const string UndefinedValue = "5B13C36D-353E-45AC-BBEF-F19C0177ADF4";

        protected HtmlControl(HtmlHelper<TModel> htmlHelper)
        {
            Attributes = new Dictionary<string, object>();
            Helper     = htmlHelper;
        }

        protected HtmlHelper<TModel> Helper { get; set; }
        protected IDictionary<string, object> Attributes { get; set; }
        protected MvcHtmlString Tag { get; set; }

        public TControl Attribute(string key, object value)
        {
            Attributes[key] = value;

            // The self-referencing constraint means this cast always yields the concrete control.
            return this as TControl;
        }

        public TControl Class(string className)
        {
            Attributes["class"] = className;

            return this as TControl;
        }

        public TControl Id(string id)
        {
            Attributes["id"] = id;

            return this as TControl;
        }

        public TControl Style(string style)
        {
            Attributes["style"] = style;

            return this as TControl;
        }

        public TControl Title(string title)
        {
            Attributes["title"] = title;

            return this as TControl;
        }

        protected IDictionary<string, object> GetAttributes()
        {
            // Tag must already be set, which is why each caller assigns a fallback tag first.
            var attributes = Utopia.Web.Html.GetAttributes(Tag.ToString());

            RemoveEmptyValues(attributes);

            attributes.Merge(Attributes);

            return attributes;
        }

        protected T GetAttribute<T>(string key)
        {
            object value;

            // An entry of another type makes the cast throw; a missing key gives the type's
            // default.
            return Attributes.TryGetValue(key, out value) ? (T)value : default(T);
        }

        protected T PopAttribute<T>(string key)
        {
            object value;

            if (!Attributes.TryGetValue(key, out value))
            {
                return default(T);
            }

            // Removing the entry keeps it out of the rendered attributes.
            Attributes.Remove(key);

            return (T)value;
        }

        private static void RemoveEmptyValues(IDictionary<string, object> attributes)
        {
            // ToArray takes a snapshot so entries can be removed while iterating, and each value
            // is cast to string.
            foreach (var attribute in attributes.Where(attribute => EmptyValue((string) attribute.Value)).ToArray())
            {
                attributes.Remove(attribute.Key);
            }
        }

        private static bool EmptyValue(string value)
        {
            // A name equal to the marker, or a class of " ", counts as empty.
            return value == UndefinedValue || string.IsNullOrWhiteSpace(value);
        }
    }
}
