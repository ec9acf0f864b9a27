/*
 * Shared MEF part that sends one search string to every imported ISearchProvider and merges their
 * results into a single array.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace WelbeLio.Search
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SearchProviderManager
    {
        /// <summary>
        /// Recomposition lets MEF replace this sequence when provider exports change. Each provider
        /// is created the first time Search reads its Value.
        /// </summary>
        [ImportMany(AllowRecomposition = true)] 
        private IEnumerable<System.Lazy<ISearchProvider>> _providers;

        public SearchResult[] Search(string searchCriteria)
        {
            var searchResults = new List<SearchResult>();
            
            foreach (var provider in _providers)
            {
                var results = provider.Value.Search(searchCriteria);
                // Null results are skipped, and with no providers the method returns an empty
                // array.
                if (results != null)
                    searchResults.AddRange(results);
            }

            return searchResults.ToArray();
        }
    }
}
