/*
 * Searches with a criteria string and returns the matching results.
 */
using System.Collections.Generic;

namespace WelbeLio.Search
{
    public interface ISearchProvider
    {
        IEnumerable<SearchResult> Search(string searchCriteria);
    }
}
