/*
 * Tracks the paving type and product list last applied to a paving area and records undo steps for
 * them. Awake keeps a copy of the renderer's starting material and clears the state. Record pushes
 * an UndoScheme, holding a copy of the current material and the previous state, to
 * UndoCommandManager before storing the new state. Reset restores the starting material.
 * UndoScheme.Undo puts back the saved material and state and saves them to RoomSceneInfo. For
 * areas under a mesh root, it then re-runs PavingManager.OnPavingTile with the products found for
 * that area.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    public class PavingAreaScheme : MonoBehaviour
    {
        /// <summary>
        /// 获取或设置当前对象对应接缝图信息
        /// </summary>
        /// <value>The last seam.</value>
        public SeamListItem LastSeam { get; set; }
        /// <summary>
        /// Restore point used by Reset, copied from the renderer's starting material.
        /// </summary>
        private Material _orignalMat;
        private Renderer _renderer;

        private PavingTypeItem _lastPavingType;
        private List<NewGoodsListItem> _lastProductList;

        void Awake()
        {
            _renderer = GetComponent<Renderer>();
            if (null != _renderer)
            {
                // A copy rather than a reference, so later edits to the shared material leave the
                // restore point unchanged.
                _orignalMat = new Material(_renderer.sharedMaterial);
            }
            Set(null, null);
        }

        public void Record(PavingTypeItem pavingType, List<NewGoodsListItem> productList)
        {
            // A null paving type returns before anything is recorded or stored, so both the undo
            // stack and the state stay as they were.
            if (null == pavingType)
            {
                return;
            }
            // The snapshot is taken before Set overwrites the fields, so the UndoScheme carries
            // the state from before this call. _renderer must be non-null here, because
            // sharedMaterial is read without a check.
            Singleton<UndoCommandManager>.Instance.RecordCommand(new UndoScheme(this, _renderer, new Material(_renderer.sharedMaterial), gameObject, _lastPavingType, _lastProductList));
            Set(pavingType, productList);
        }

        public void Set(PavingTypeItem pavingType, List<NewGoodsListItem> productList)
        {
            _lastPavingType = pavingType;
            _lastProductList = productList;
        }

        public void Reset()
        {
            if (null != _renderer)
            {
                // A new copy each time keeps _orignalMat itself off the renderer, so it stays an
                // unchanged template for later resets.
                _renderer.sharedMaterial = new Material(_orignalMat);
            }
            Set(null, null);

            // Asks Unity to unload assets that are no longer referenced; the call returns an
            // AsyncOperation and finishes asynchronously.
            Resources.UnloadUnusedAssets();
        }
    }

    public class UndoScheme : IUndoCommand
    {
        private PavingAreaScheme _scheme;
        private Renderer _renderer;
        private Material _lastMat;
        private GameObject _pavingArea;

        private PavingTypeItem _pavingType;
        private List<NewGoodsListItem> _productList;

        public UndoScheme(PavingAreaScheme scheme, Renderer renderer, Material mat, GameObject pavingArea, PavingTypeItem pavingType, List<NewGoodsListItem> productList)
        {
            _scheme = scheme;
            _renderer = renderer;
            _lastMat = mat;
            _pavingArea = pavingArea;
            _pavingType = pavingType;
            _productList = productList;
        }

        /// <summary>
        /// Applies the same saved material that Undo applies, without touching the paving state or
        /// re-paving.
        /// </summary>
        public void Excute()
        {
            if (null != _renderer)
            {
                _renderer.sharedMaterial = _lastMat;
            }
        }

        public void Undo()
        {
            if (null != _renderer)
            {
                _renderer.sharedMaterial = _lastMat;
            }
            if (null != _scheme)
            {
                _scheme.Set(_pavingType, _productList);
            }

            // The restored state is saved first; the lookup below then reads scheme info from
            // RoomSceneInfo by parent name and area name.
            RoomSceneInfo.SaveSchemeInfo(new RoomSceneSchemeModel(_pavingArea, _pavingType, _productList));

            // The area must have a parent. Only areas whose parent name contains MeshRootName as a
            // substring are re-paved.
            if (_pavingArea.transform.parent.name.Contains(AppConfig.MeshRootName))
            {
                RoomSceneSchemeModel sceneInfo = RoomSceneInfo.FindMeshInfoByName(_pavingArea.transform.parent.name, _pavingArea.transform.name);
                List<NewGoodsListItem> productList = sceneInfo.NewProductList;
                if (null != productList && productList.Count > 0)
                {
                    int itemCount = productList.Count;
                    int imageType = sceneInfo.GapImageType;
                    // The count decides how many product slots are filled, and the rest are passed
                    // as null: with two products, slots three and four get null. A list longer
                    // than four matches no case, so nothing is re-paved.
                    switch (itemCount)
                    {
                        case 1:
                            Debug.Log("1111111111111111");
                            // In every case, each product's goods get their stored index set
                            // before OnPavingTile runs.
                            productList[0].good.SetCurrentIndex(productList[0].index);

                            Singleton<PavingManager>.Instance.OnPavingTile(sceneInfo.PavingType, _pavingArea.transform, productList[0], null, null, null, false, imageType);
                            break;
                        case 2:
                            Debug.Log("22222222222");
                            productList[0].good.SetCurrentIndex(productList[0].index);
                            productList[1].good.SetCurrentIndex(productList[1].index);
                            Singleton<PavingManager>.Instance.OnPavingTile(sceneInfo.PavingType, _pavingArea.transform, productList[0], productList[1], null, null, false, imageType);
                            break;
                        case 3:
                            Debug.Log("3333333333333333333");
                            productList[0].good.SetCurrentIndex(productList[0].index);
                            productList[1].good.SetCurrentIndex(productList[1].index);
                            productList[2].good.SetCurrentIndex(productList[2].index);
                            Singleton<PavingManager>.Instance.OnPavingTile(sceneInfo.PavingType, _pavingArea.transform, productList[0], productList[1], productList[2], null, false, imageType);
                            break;
                        case 4:
                            Debug.Log("4444444444444444444");
                            productList[0].good.SetCurrentIndex(productList[0].index);
                            productList[1].good.SetCurrentIndex(productList[1].index);
                            productList[2].good.SetCurrentIndex(productList[2].index);
                            productList[3].good.SetCurrentIndex(productList[3].index);
                            Singleton<PavingManager>.Instance.OnPavingTile(sceneInfo.PavingType, _pavingArea.transform, productList[0], productList[1], productList[2], productList[3], false, imageType);
                            break;
                    }
                }
            }
        }
    }
}
