/*
 * Downloads all images for every paving type and every goods item, one download at a time, and
 * reports progress. DownloadAllProductsAndPavings fetches both lists and adds 5 steps per item to
 * _totalCount. Update then counts _stepsLeft from 5 down to 1 for each item, starting one download
 * per step and waiting on _isPause until its callback fires. All pavings finish before any goods,
 * and each list is worked from its end. Progress is _currentIndex divided by _totalCount and goes
 * to ProgressCallback every frame while steps remain.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace com.sytelor
{
    public class AssetManager : Singleton<AssetManager>
    {
        /// <summary>
        /// A value above zero is what lets Update run. It is zeroed when progress reaches 1 and by
        /// Clear.
        /// </summary>
        private int _totalCount = 0;

        private int _currentIndex = 0;

        public System.Action<float> ProgressCallback;

        public float Progress { get; private set; }

        private List<GoodsListItem> _allGoodList = new List<GoodsListItem>();
        private List<PavingTypeItem> _allPavingTypeList = new List<PavingTypeItem>();

        /// <summary>
        /// True while a download is running, so Update starts at most one at a time.
        /// </summary>
        private bool _isPause = false;
        private GoodsListItem _good;
        private PavingTypeItem _pave;
        /// <summary>
        /// 0 means pick the next item. Values 5 to 1 are the downloads still to start for the
        /// current item.
        /// </summary>
        private int _stepsLeft = 0;

        /// <summary>
        /// Bumped by Clear so that callbacks from downloads started earlier are ignored.
        /// </summary>
        private int _session = 0;

        /// <summary>
        /// 下载所有产品的全部图片，下载所有类型马赛克的全部图片
        /// </summary>
        public void DownloadAllProductsAndPavings()
        {
            // The item lists are appended to, not emptied, here. Clear is what empties them.
            _totalCount = 0;
            _currentIndex = 0;
            Progress = 0;
            // Both lists are fetched before any download starts. Paving adds 5 steps per item and
            // goods add 5 per item, so 2 pavings and 4 goods give 10+20=30 in total.
            ModelInfo.GetPavingTypeList((kvp) =>
            {
                if (kvp.Key && kvp.Value.list != null)
                {
                    foreach (var item in kvp.Value.list)
                    {
                        _totalCount = _totalCount + 5;
                        _allPavingTypeList.Add(item);
                    }
                }
                // The goods request starts only after the paving list arrives. Update can begin on
                // pavings as soon as _totalCount turns positive, before the goods are counted.
                ModelInfo.GetGoodsList(AppConfig.IsLogined, (kvpGoods) =>
                {
                    if (kvpGoods.Key && kvpGoods.Value.list != null)
                    {
                        foreach (var itemGood in kvpGoods.Value.list)
                        {
                            // Goods run five download cases, so they add 5 to the total.
                            _totalCount = _totalCount + 5;
                            _allGoodList.Add(itemGood);
                        }
                    }
                }, false);
            }, false);
        }

        /// <summary>
        /// 清空数据，当切换饰材类型或者切换虚拟样机场景的时候需要调用
        /// </summary>
        public void Clear()
        {
            // The lists are cleared but the totals reset at the same time, so Update stops. A
            // download already running finishes without touching the counters.
            _session++;
            _totalCount = 0;
            _currentIndex = 0;
            // Reset here because a stale callback returns before it can set _isPause back to
            // false.
            _isPause = false;
            _good = null;
            _pave = null;
            _stepsLeft = 0;
            _allGoodList.Clear();
            _allPavingTypeList.Clear();
        }

        private void Update()
        {
            if (_totalCount > 0)
            {
                // For example, 12 steps done out of 30 gives 0.4. Goods counted after work has
                // started raise the divisor, so the value can go down.
                Progress = (float)_currentIndex / (float)_totalCount;
                ProgressCallback(Progress);
                // Reaching 1 sends a final 1.0 and zeroes _totalCount, which stops Update from the
                // next frame on. The rest of this frame still runs.
                if (Progress >= 1.0f)
                {
                    Progress = 1.0f;
                    ProgressCallback(1.0f);
                    _totalCount = 0;
                }

                if (!_isPause)
                {
                    // Captured now so each callback can tell whether Clear ran while its download
                    // was in flight. A stale callback returns early and leaves the counters alone.
                    int session = _session;
                    if (_allPavingTypeList.Count > 0)
                    {
                        switch (_stepsLeft)
                        {
                            // Steps 5 to 1 fetch, in order, Gap 1, Mask 1, Thumbnail 1, Gap 2 and
                            // Gap 3 for the current paving.
                            case 5:
                                {
                                    _isPause = true;
                                    _pave.DownloadImage(() =>
                                    {
                                        if (session != _session) return;
                                        _stepsLeft--;
                                        _currentIndex++;
                                        _isPause = false;
                                    }, PavingType.Gap, 1);
                                }
                                break;
                            case 4:
                                {
                                    _isPause = true;
                                    _pave.DownloadImage(() =>
                                    {
                                        if (session != _session) return;
                                        _stepsLeft--;
                                        _currentIndex++;
                                        _isPause = false;
                                    }, PavingType.Mask, 1);
                                }
                                break;
                            case 3:
                                {
                                    _isPause = true;
                                    _pave.DownloadImage(() =>
                                    {
                                        if (session != _session) return;
                                        _stepsLeft--;
                                        _currentIndex++;
                                        _isPause = false;
                                    }, PavingType.Thumbnail, 1);
                                }
                                break;
                            case 2:
                                {
                                    _isPause = true;
                                    _pave.DownloadImage(() =>
                                    {
                                        if (session != _session) return;
                                        _stepsLeft--;
                                        _currentIndex++;
                                        _isPause = false;
                                    }, PavingType.Gap, 2);
                                }
                                break;
                            case 1:
                                {
                                    _isPause = true;
                                    _pave.DownloadImage(() =>
                                    {
                                        if (session != _session) return;
                                        _stepsLeft--;
                                        _currentIndex++;
                                        // The item is removed only after its last image finishes.
                                        // The next frame then sees _stepsLeft 0 and picks the next
                                        // item.
                                        _allPavingTypeList.RemoveAt(_allPavingTypeList.Count - 1);
                                        _isPause = false;
                                    }, PavingType.Gap, 3);
                                }
                                break;
                            case 0:
                                {
                                    // Picking an item takes one frame and does not advance
                                    // _currentIndex. The item stays in the list until its last
                                    // image finishes.
                                    _pave = _allPavingTypeList[_allPavingTypeList.Count - 1];
                                    _stepsLeft = 5;
                                }
                                break;
                        }
                    }
                    else if (_allGoodList.Count > 0)
                    {
                        switch (_stepsLeft)
                        {
                            // Steps 5 to 1 fetch, in order, the 1024, 256, 128, 512 and original
                            // pictures for the current goods item.
                            case 5:
                                {
                                    _isPause = true;
                                    _good.DownloadPicture_1024(() =>
                                    {
                                        if (session != _session) return;
                                        _stepsLeft--;
                                        _currentIndex++;
                                        _isPause = false;
                                    });
                                }
                                break;
                            case 4:
                                {
                                    _isPause = true;
                                    _good.DownloadPicture_256(() =>
                                    {
                                        if (session != _session) return;
                                        _stepsLeft--;
                                        _currentIndex++;
                                        _isPause = false;
                                    });
                                }
                                break;
                            case 3:
                                {
                                    _isPause = true;
                                    _good.DownloadPicture_128(() =>
                                    {
                                        if (session != _session) return;
                                        _stepsLeft--;
                                        _currentIndex++;
                                        _isPause = false;
                                    });
                                }
                                break;
                            case 2:
                                {
                                    _isPause = true;
                                    _good.DownloadPicture_512(() =>
                                    {
                                        if (session != _session) return;
                                        _stepsLeft--;
                                        _currentIndex++;
                                        _isPause = false;
                                    });
                                }
                                break;
                            case 1:
                                {
                                    _isPause = true;
                                    _good.DownloadPicture_Original(() =>
                                    {
                                        if (session != _session) return;
                                        _stepsLeft--;
                                        _currentIndex++;
                                        // Removed only at step 1, as with pavings, so the next
                                        // frame picks the item before it.
                                        _allGoodList.RemoveAt(_allGoodList.Count - 1);
                                        _isPause = false;
                                    });
                                }
                                break;
                            case 0:
                                {
                                    _good = _allGoodList[_allGoodList.Count - 1];
                                    _stepsLeft = 5;
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
