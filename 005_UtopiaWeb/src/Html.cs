/*
 * Parses a one-element markup string into an attribute dictionary with an extra "innerHtml" entry,
 * and merges space-separated CSS class lists into such a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Utopia.Web
{
    public static class Html
    {
        public static IDictionary<string, object> GetAttributes(string tag)
        {
            var element = XElement.Parse(tag);
            var result = element.Attributes().ToDictionary(a => a.Name.ToString(), a => (object)a.Value);
            // Child elements and other nodes are joined with CRLF; text-only content uses the
            // element's value, so "<a href='x'>hi</a>" yields href=x and innerHtml=hi.
            var text = element.HasElements ? element.Nodes().Select(n => n.ToString()).Aggregate((a,b) => a + "\r\n" + b) : element.Value;
            // Add throws if the tag already carries an innerHtml attribute.
            result.Add("innerHtml", text);
            return result;
        }

        public static void AddCssClasses(IDictionary<string, object> attributes, string classes)
        {
            if (!attributes.ContainsKey("class"))
            {
                attributes["class"] = classes;
            }
            else
            {
                var existingClasses = attributes["class"].ToString().Split(' ').ToList();
                // Appends only new names, keeping order: existing "btn big" plus "big red" becomes
                // "btn big red".
                foreach (var c in classes.Split(' ').Where(c => !existingClasses.Contains(c)))
                {
                    existingClasses.Add(c);
                }
                attributes["class"] = string.Join(" ", existingClasses);
            }
        }
    }
}
