/*
 * Keeps search history as one cached list of typed entries, loaded from and written to a
 * SearchHistory.json file in the shared search-history directory. Read loads or creates the shared
 * instance. AddInfoToHistory, DeleteInfoToHistory and Clear change it only in memory; nothing
 * reaches disk until SaveHistory writes the current instance. Within each SearchHistoryState type,
 * entries run newest first and are capped at ten.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.sytelor.util;

namespace com.sytelor
{
    public class SearchHistory
    {
        public List<HistoryItem> History { get; private set; }

        private static SearchHistory _instance = null;

        /// <summary>
        /// Maximum number of entries kept per type, enforced when new content is added.
        /// </summary>
        private const int _historyCount = 10;

        /// <summary>
        /// 储存历史记录
        /// </summary>
        public static void SaveHistory()
        {
            // The file name comes from the class name, giving SearchHistory.json.
            string savePath = AppConfig.Official_Share_SearchHistoryDirectory + typeof(SearchHistory).Name + ".json";
            SearchHistory info = SearchHistory.Read();
            FileUtility.SaveObjectToJsonFile(savePath, info);
        }

        /// <summary>
        /// 获取所有历史记录
        /// </summary>
        /// <returns></returns>
        public static SearchHistory Read()
        {
            // Flag raised on every call, whether or not the cache is used.
            AppConfig.IsUsedSearchHistory = true;
            if (_instance != null)
            {
                return _instance;
            }
            string savePath = AppConfig.Official_Share_SearchHistoryDirectory + typeof(SearchHistory).Name + ".json";
            if (File.Exists(savePath))
            {
                _instance = FileUtility.LoadObjectFromJsonFile<SearchHistory>(savePath);
            }
            else
            {
                _instance = new SearchHistory();
                _instance.History = new List<HistoryItem>();
            }
            return _instance;
        }

        /// <summary>
        /// 获取指定类型的历史记录
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<string> GetHistory(SearchHistoryState type)
        {
            SearchHistory info = SearchHistory.Read();
            if (info == null)
            {
                return null;              
            }

            // Contents of one type in stored order, newest first; an empty list when there are
            // none.
            List<HistoryItem> result = info.History.FindAll(item => item.type == type);
            List<string> target = new List<string>();
            result.ForEach(item=>target.Add(item.content));
            return target;
        }

        /// <summary>
        /// 清空历史记录
        /// </summary>
        public static void Clear()
        {
            if (_instance != null)
            {
                if (_instance.History != null)
                {
                    _instance.History.Clear();
                }

            }
            // Replaces the cache with an empty instance; the file is untouched until SaveHistory
            // runs.
            _instance = new SearchHistory();
            _instance.History = new List<HistoryItem>();
            AppConfig.IsUsedSearchHistory = true;
        }

        /// <summary>
        /// 加入到历史记录列表
        /// </summary>
        /// <param name="type"></param>
        /// <param name="content"></param>
        public static void AddInfoToHistory(SearchHistoryState type, string content)
        {
            SearchHistory info = SearchHistory.Read();
            if(info==null)
            {
                return;
            }

            // With ten entries of this type and new content, the oldest of the type (the last in
            // result) is removed and the new content goes to the front, keeping ten. Content
            // already at position 0 is left as it is; content found further down is moved to the
            // front. Matching uses exact string Equals.
            List<HistoryItem> result = info.History.FindAll(item => item.type == type);
            if (result.Count <= 0)
            {
                // The first entry of a type is appended; later ones are inserted at 0, which still
                // keeps that type newest first.
                info.History.Add(new HistoryItem(type, content));
                return;
            }
            int index = result.FindIndex(item => item.content.Equals(content));
            if (index == 0)
            {
                return;
            }
            if (index > 0)
            {
                info.History.Remove(result[index]);
                info.History.Insert(0, new HistoryItem(type, content));
                return;
            }

            if (result.Count >= _historyCount)
            {
                info.History.Remove(result[result.Count - 1]);
            }

            info.History.Insert(0, new HistoryItem(type, content));
        }

        /// <summary>
        /// index counts within this type's entries, newest first, and must lie between 0 and their
        /// count minus 1, or the List indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public static void DeleteInfoToHistory(SearchHistoryState type ,int index)
        {
            SearchHistory info = SearchHistory.Read();
            if (info == null)
            {
                return;
            }

            List<HistoryItem> result = info.History.FindAll(item => item.type == type);
            if (result.Count <= 0)
            {
                return;
            }
            info.History.Remove(result[index]);
        }
    }
}
