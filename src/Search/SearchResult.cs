/*
 * Search result type; it declares no members.
 */
namespace WelbeLio.Search
{
    public class SearchResult
    {
    }
}
