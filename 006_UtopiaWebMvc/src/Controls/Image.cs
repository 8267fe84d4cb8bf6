/*
 * Renders an img tag straight from the stored attributes, with no helper tag involved. When a link
 * has been set, the image is wrapped in an anchor that points to it.
 */
using System.Web;
using System.Web.Mvc;

namespace Utopia.Web.Mvc.Controls
{
    public class Image<TModel> : HtmlControl<Image<TModel>, TModel>, IHtmlString
    {
        public Image(HtmlHelper<TModel> htmlHelper) : base(htmlHelper)
        {
        }

        public Image<TModel> Alternate(string alt)
        {
            Attributes["alt"] = alt;

            return this;
        }

        public Image<TModel> Height(int height, string syntax = "")
        {
            // The suffix is appended as given, so Height(100, "px") stores "100px" and Height(100)
            // stores "100".
            Attributes["height"] = height + syntax;

            return this;
        }

        public Image<TModel> Link(string link)
        {
            Attributes["link"] = link;

            return this;
        }

        public Image<TModel> Source(string url)
        {
            Attributes["src"] = url;

            return this;
        }

        public Image<TModel> Width(int width, string syntax = "")
        {
            Attributes["width"] = width + syntax;

            return this;
        }

        public string ToHtmlString()
        {
            // The link is popped first so it becomes the anchor's href instead of an img
            // attribute.
            var link = PopAttribute<string>("link");

            // img is a void element, so this renders self-closing.
            var html = Html.CreateTag("img", Attributes);

            if (link == null)
            {
                return html.ToHtmlString();
            }

            var tagBuilder = new TagBuilder("a");

            tagBuilder.MergeAttribute("href", link);

            tagBuilder.InnerHtml = html.ToHtmlString();

            return tagBuilder.ToString();
        }
    }
}
