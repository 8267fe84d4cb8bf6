/*
 * Collects tabs in order and renders them as list items with one marked active.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Utopia.Web.Mvc.Controls.QikTab
{
    public class TabFactory
    {
        internal List<TabBuilder> Tabs { get; set; }

        public TabFactory()
        {
            Tabs = new List<TabBuilder>();
        }

        public TabBuilder Add(MvcHtmlString link)
        {
            // Unwraps the helper output to its raw markup.
            return Add(link.ToHtmlString());
        }

        public TabBuilder Add(string link)
        {
            var tabBuilder = new TabBuilder(link);

            Tabs.Add(tabBuilder);

            return tabBuilder;
        }

        internal string RenderTabs(int activeTab)
        {
            // Each Add creates a new builder, so IndexOf gives the tab's position; an empty list
            // yields "".
            return Tabs.Aggregate("", (o, t) => o + t.Render(Tabs.IndexOf(t) == activeTab) + "\r\n");
        }
    }
}
