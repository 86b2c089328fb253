/*
 * Keeps nine in-memory caches of named textures for goods, rooms, houses, paving and cull
 * pictures. Each cache is an insertion-ordered list with a size limit that Awake picks from the
 * device's system memory. Each AddImageTo… method ignores a name that is already in its list.
 * Otherwise, when the list has reached its limit, it drops the three oldest entries and then
 * appends the new pair at the end, so entries leave in the order they arrived. Dropping entries
 * also unloads unused assets and forces a garbage collection. Clear is the only method here that
 * destroys the cached textures themselves, and it does so before emptying every list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor {
    public class CacheManager : Singleton<CacheManager> {
        /// <summary>
        /// Each list pairs a lookup name with its texture. List order is insertion order, and
        /// eviction relies on that when it removes from index 0. Name lookup is a linear Exists
        /// scan.
        /// </summary>
        private List<KeyValuePair<string, Texture2D>> _goodsImageList = new List<KeyValuePair<string, Texture2D>>();
        private List<KeyValuePair<string, Texture2D>> _goodsBigImageList = new List<KeyValuePair<string, Texture2D>>();
        private List<KeyValuePair<string, Texture2D>> _roomImageList = new List<KeyValuePair<string, Texture2D>>();
        private List<KeyValuePair<string, Texture2D>> _roomLargeImageList = new List<KeyValuePair<string, Texture2D>>();
        private List<KeyValuePair<string, Texture2D>> _houseImageList = new List<KeyValuePair<string, Texture2D>>();
        private List<KeyValuePair<string, Texture2D>> _pavingThumbnailList = new List<KeyValuePair<string, Texture2D>>();
        private List<KeyValuePair<string, Texture2D>> _pavingMaskList = new List<KeyValuePair<string, Texture2D>>();
        private List<KeyValuePair<string, Texture2D>> _pavingGapList = new List<KeyValuePair<string, Texture2D>>();
        private List<KeyValuePair<string, Texture2D>> _cullPicList = new List<KeyValuePair<string, Texture2D>>();

        /// <summary>
        /// Size limits for the matching lists, set once in Awake; an add evicts when Count is at or
        /// above the limit.
        /// </summary>
        private int _goodsImageCount;
        private int _goodsBigImageCount;
        private int _roomImageCount;
        private int _roomLargeImageCount;
        private int _houseImageCount;
        private int _pavingThumbnailCount;
        private int _pavingMaskCount;
        private int _pavingGapCount;
        private int _cullPictureCount;


        /// <summary>
        /// Picks one of four tiers from SystemInfo.systemMemorySize, which Unity reports in
        /// megabytes. For example, a device reporting 1536 fails the 512 and 1024 checks and lands
        /// in the 2048 tier, which allows 72 goods images. Most limits grow with each tier (goods
        /// images 18, 36, 72, 108), while the house limit stays 6 in every tier.
        /// </summary>
        private void Awake() {
            if(SystemInfo.systemMemorySize <= 512) {
                //512
                _goodsImageCount = 18;
                _goodsBigImageCount = 9;
                _roomImageCount = 6;
                _roomLargeImageCount = 6;
                _houseImageCount = 6;
                _pavingThumbnailCount = 18;
                _pavingMaskCount = 3;
                _pavingGapCount = 1;
                _cullPictureCount = 9;
            } else if(SystemInfo.systemMemorySize <= 1024) {
                //1024
                _goodsImageCount = 36;
                _goodsBigImageCount = 18;
                _roomImageCount = 12;
                _roomLargeImageCount = 12;
                _houseImageCount = 6;
                _pavingThumbnailCount = 36;
                _pavingMaskCount = 6;
                _pavingGapCount = 3;
                _cullPictureCount = 18;
            } else if(SystemInfo.systemMemorySize <= 2048) {
                //2048
                _goodsImageCount = 72;
                _goodsBigImageCount = 36;
                _roomImageCount = 24;
                _roomLargeImageCount = 24;
                _houseImageCount = 6;
                _pavingThumbnailCount = 72;
                _pavingMaskCount = 12;
                _pavingGapCount = 6;
                _cullPictureCount = 36;
            } else{
                // Above 2048 MB every limit except the house limit is 1.5 times its value in the
                // 2048 tier, e.g. 72 goods images become 108.
                _goodsImageCount = 108;
                _goodsBigImageCount = 54;
                _roomImageCount = 36;
                _roomLargeImageCount = 36;
                _houseImageCount = 6;
                _pavingThumbnailCount = 108;
                _pavingMaskCount = 18;
                _pavingGapCount = 9;
                _cullPictureCount = 54;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes a caller makes are seen by the cache and
        /// by its eviction; the other Get… properties behave the same way.
        /// </summary>
        public List<KeyValuePair<string, Texture2D>> GetGoodsImageList {
            get {
                return _goodsImageList;
            }
        }

        public List<KeyValuePair<string, Texture2D>> GetGoodsBigImageList {
            get {
                return _goodsBigImageList;
            }
        }

        public List<KeyValuePair<string, Texture2D>> GetRoomImageList {
            get {
                return _roomImageList;
            }
        }

        public List<KeyValuePair<string, Texture2D>> GetRoomLargeImageList {
            get {
                return _roomLargeImageList;
            }
        }

        public List<KeyValuePair<string, Texture2D>> GetHouseImageList {
            get {
                return _houseImageList;
            }
        }

        public List<KeyValuePair<string, Texture2D>> GetPavingThumbnailList {
            get {
                return _pavingThumbnailList;
            }
        }

        public List<KeyValuePair<string, Texture2D>> GetPavingMaskList {
            get {
                return _pavingMaskList;
            }
        }

        public List<KeyValuePair<string, Texture2D>> GetPavingGapList {
            get {
                return _pavingGapList;
            }
        }

        public List<KeyValuePair<string, Texture2D>> GetCullPicList {
            get {
                return _cullPicList;
            }
        }

        /// <summary>
        /// Destroys the texture of every cached entry and then empties the list, for all nine
        /// lists. Afterwards any texture reference a caller kept from these lists points at a
        /// destroyed object.
        /// </summary>
        public void Clear() {
            // Destroy here is UnityEngine.Object.Destroy, so the engine releases the texture
            // itself instead of leaving it for the garbage collector.
            _goodsImageList.ForEach(delegate (KeyValuePair<string, Texture2D> item) {             
                Destroy(item.Value);
            });
            _goodsImageList.Clear();

            _goodsBigImageList.ForEach(delegate (KeyValuePair<string, Texture2D> item) {
                Destroy(item.Value);
            });
            _goodsBigImageList.Clear();

            _roomImageList.ForEach(delegate (KeyValuePair<string, Texture2D> item) {
                Destroy(item.Value);
            });
            _roomImageList.Clear();

            _roomLargeImageList.ForEach(delegate (KeyValuePair<string, Texture2D> item) {
                Destroy(item.Value);
            });
            _roomLargeImageList.Clear();

            _houseImageList.ForEach(delegate (KeyValuePair<string, Texture2D> item) {
                Destroy(item.Value);
            });
            _houseImageList.Clear();

            _pavingThumbnailList.ForEach(delegate (KeyValuePair<string, Texture2D> item) {
                Destroy(item.Value);
            });
            _pavingThumbnailList.Clear();

            _pavingMaskList.ForEach(delegate (KeyValuePair<string, Texture2D> item) {
                Destroy(item.Value);
            });
            _pavingMaskList.Clear();

            _pavingGapList.ForEach(delegate (KeyValuePair<string, Texture2D> item) {
                Destroy(item.Value);
            });
            _pavingGapList.Clear();

            _cullPicList.ForEach(delegate (KeyValuePair<string, Texture2D> item) {
                Destroy(item.Value);
            });
            _cullPicList.Clear();
        }

        /// <summary>
        /// Caches a goods image under name. A name already present returns at once, so the first
        /// texture stored under a name stays and the passed one is not kept. When the list holds
        /// _goodsImageCount entries, the three oldest are removed before the append. With a limit
        /// of 18, the 19th distinct name leaves 15 old entries plus the new one, 16 in total.
        /// </summary>
        public void AddImageToGoodsImageList(string name, Texture2D txt2D) {
            // Name matching is a string == comparison over the whole list, so lookup cost grows
            // with the list size.
            if(_goodsImageList.Exists(item => item.Key == name)) {
                return;
            }           
            if(_goodsImageList.Count >= _goodsImageCount) {
                // Removed entries are only taken out of the list and their textures are not
                // destroyed here. Their memory is left to the unload and collection in _GCCollect
                // once nothing else references them.
                _goodsImageList.RemoveRange(0, 3);
                _GCCollect();
            }
            _goodsImageList.Add(new KeyValuePair<string, Texture2D>(name, txt2D));            
        }

        /// <summary>
        /// Same pattern as the goods list, bounded by _goodsBigImageCount.
        /// </summary>
        public void AddImageToGoodsBigImageList(string name, Texture2D txt2D) {
            if(_goodsBigImageList.Exists(item => item.Key == name)) {
                return;
            }
            if(_goodsBigImageList.Count >= _goodsBigImageCount) {
                _goodsBigImageList.RemoveRange(0, 3);
                _GCCollect();
            }
            _goodsBigImageList.Add(new KeyValuePair<string, Texture2D>(name, txt2D));
        }

        public void AddImageToRoomImageList(string name, Texture2D txt2D) {
            if(_roomImageList.Exists(item => item.Key == name)) {
                return;
            }
            if(_roomImageList.Count >= _roomImageCount) {
                _roomImageList.RemoveRange(0, 3);
                _GCCollect();
            }
            _roomImageList.Add(new KeyValuePair<string, Texture2D>(name, txt2D));
        }

        public void AddImageToRoomLargeImageList(string name, Texture2D txt2D) {
            if(_roomLargeImageList.Exists(item => item.Key == name)) {
                return;
            }
            if(_roomLargeImageList.Count >= _roomLargeImageCount) {
                _roomLargeImageList.RemoveRange(0, 3);
                _GCCollect();
            }
            _roomLargeImageList.Add(new KeyValuePair<string, Texture2D>(name, txt2D));
        }

        /// <summary>
        /// The house limit is 6 in every tier, so the seventh distinct name drops three entries and
        /// leaves four.
        /// </summary>
        public void AddImageToHouseImageList(string name, Texture2D txt2D) {
            if(_houseImageList.Exists(item => item.Key == name)) {
                return;
            }
            if(_houseImageList.Count >= _houseImageCount) {
                _houseImageList.RemoveRange(0, 3);
                _GCCollect();
            }
            _houseImageList.Add(new KeyValuePair<string, Texture2D>(name, txt2D));
        }

        public void AddImageToPavingThumbnailList(string name, Texture2D txt2D) {
            if(_pavingThumbnailList.Exists(item => item.Key == name)) {
                return;
            }
            if(_pavingThumbnailList.Count >= _pavingThumbnailCount) {
                _pavingThumbnailList.RemoveRange(0, 3);
                _GCCollect();
            }
            _pavingThumbnailList.Add(new KeyValuePair<string, Texture2D>(name, txt2D));
        }

        /// <summary>
        /// Same pattern, but the gap limit can be as small as 1, so the removal count is capped at
        /// the current Count. With a limit of 1 and one cached gap texture, Min(3, 1) removes that
        /// single entry and the new texture replaces it.
        /// </summary>
        public void AddImageToPavingGapList(string name, Texture2D txt2D) {
            if(_pavingGapList.Exists(item => item.Key == name)) {
                return;
            }
            if(_pavingGapList.Count >= _pavingGapCount) {
                _pavingGapList.RemoveRange(0, Mathf.Min(3, _pavingGapList.Count));
                _GCCollect();
            }
            _pavingGapList.Add(new KeyValuePair<string, Texture2D>(name, txt2D));
        }

        /// <summary>
        /// The mask limit is 3 in the lowest tier, so reaching it empties the list before the new
        /// entry is added.
        /// </summary>
        public void AddImageToPavingMaskList(string name, Texture2D txt2D) {
            if(_pavingMaskList.Exists(item => item.Key == name)) {
                return;
            }
            if(_pavingMaskList.Count >= _pavingMaskCount) {
                _pavingMaskList.RemoveRange(0, 3);
                _GCCollect();
            }
            _pavingMaskList.Add(new KeyValuePair<string, Texture2D>(name, txt2D));
        }

        public void AddImageToCullPictureList(string name, Texture2D txt2D) {
            if(_cullPicList.Exists(item => item.Key == name)) {
                return;
            }
            if(_cullPicList.Count >= _cullPictureCount) {
                _cullPicList.RemoveRange(0, 3);
                _GCCollect();
            }
            _cullPicList.Add(new KeyValuePair<string, Texture2D>(name, txt2D));
        }

        /// <summary>
        /// Called after every eviction. Resources.UnloadUnusedAssets starts an asynchronous unload
        /// of assets no longer referenced, and GC.Collect forces a managed collection that blocks
        /// the calling frame while it runs.
        /// </summary>
        private void _GCCollect() {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }
}
