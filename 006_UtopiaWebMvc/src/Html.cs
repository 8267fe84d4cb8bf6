/*
 * Builds HTML elements from an attribute dictionary using TagBuilder.
 */
using System.Collections.Generic;
using System.Net;
using System.Web.Mvc;
using Utopia.Extensions;

namespace Utopia.Web.Mvc
{
    public static class Html
    {
        #region CreateTag Method
        public static MvcHtmlString CreateTag(string tagType, IDictionary<string, object> attributes)
        {
            return CreateTag(tagType, attributes, true);
        }

        /// <summary>
        /// A pseudo-attribute "innerHtml" supplies the element's content.
        /// </summary>
        public static MvcHtmlString CreateTag(string tagType, IDictionary<string, object> attributes, bool encodeInnerHtml)
        {
            var tagBuilder = new TagBuilder(tagType);

            if (attributes.ContainsKey("innerHtml"))
            {
                // Content is HTML-encoded unless the caller passes false.
                tagBuilder.InnerHtml = encodeInnerHtml ? WebUtility.HtmlEncode((string) attributes["innerHtml"]) : (string) attributes["innerHtml"];
                // Removed so it is not also written as an attribute, and this changes the caller's
                // dictionary.
                attributes.Remove("innerHtml");
            }

            tagBuilder.MergeAttributes(attributes);

            // Void elements render self-closing; others get a separate closing tag, so "label"
            // gives <label ...>text</label>.
            return MvcHtmlString.Create(tagBuilder.ToString(GetTagRenderMode(tagType)));
        }

        public static TagRenderMode GetTagRenderMode(string tagType)
        {
            // The match is case-sensitive, so "IMG" would get a closing tag.
            switch (tagType)
            {
                case "area":
                case "base":
                case "br":
                case "col":
                case "frame":
                case "hr":
                case "img":
                case "input":
                case "link":
                case "meta":
                case "param":
                    return TagRenderMode.SelfClosing;

                default:
                    return TagRenderMode.Normal;
            }
        }
        #endregion
    }
}
