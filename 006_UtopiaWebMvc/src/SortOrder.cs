/*
 * Defines the two sort directions, ascending and descending, as an enumeration.
 */
namespace Utopia.Web.Mvc
{
    public enum SortOrder
    {
        Asc,
        Desc
    }
}
