/*
 * Lists the kinds of data source a jqGrid grid can read rows from.
 */
namespace Utopia.Web.Mvc
{
    public enum JqGridDataType
    {
        JavaScript,
        Json,
        JsonString,
        Local,
        Xml,
        XmlString
    }
}
