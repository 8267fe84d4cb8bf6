/*
 * Holds one tab's link markup and optional id and renders them as a list item.
 */
using System.Collections.Generic;

namespace Utopia.Web.Mvc.Controls.QikTab
{
    public class TabBuilder
    {
        internal Dictionary<string, object> Properties { get; set; }

        public TabBuilder(string link)
        {
            Properties = new Dictionary<string, object> { { "link", link } };
        }

        public TabBuilder Id(string id)
        {
            Properties["id"] = id;

            return this;
        }

        internal string Render(bool active)
        {
            // With id "t1", active and link "<a>A</a>", the output is <li id="t1"
            // class="active"><a>A</a></li>; the link is written as raw markup.
            return string.Format("<li{0}{1}>{2}</li>",
                                 Properties.ContainsKey("id") ? " id=\"" + Properties["id"] + "\"" : "",
                                 active ? " class=\"active\"" : "",
                                 Properties["link"]);
        }
    }
}
