/*
 * A single search-history entry pairing a SearchHistoryState category with the entered text, which
 * SearchHistory filters by category.
 */
namespace com.sytelor
{
    public class HistoryItem
    {
        public SearchHistoryState type;
        public string content;

        public HistoryItem(SearchHistoryState type, string content)
        {
            this.type = type;
            this.content = content;
        }

        public HistoryItem()
        {
        }
    }
}
