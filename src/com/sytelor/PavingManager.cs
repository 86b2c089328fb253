using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Holds the current paving state: the chosen paving type and the products of its four
    /// channels. A tap on a paving area paves it with them; in gap mode the tapped area goes to
    /// the gap panel instead. OnPavingTile is also what restoring a saved scheme goes through.
    /// </summary>
    public class PavingManager : Singleton<PavingManager>
    {
        public static PavingTypeItem PavingTypeItem { get; set; }            /// 当前铺贴方式
        public static GoodsListItem ProductItem_Main { get; set; }          /// 主通道产品
        public static GoodsListItem ProductItem_Red { get; set; }           /// 红通道产品
        public static GoodsListItem ProductItem_Green { get; set; }         /// 绿通道产品
        public static GoodsListItem ProductItem_Blue { get; set; }          /// 蓝通道产品

        /// <summary>
        /// True while a patch is held by the finger; the camera does not turn meanwhile.
        /// </summary>
        public static bool IsDraging { get; set; }

        /// <summary>
        /// Raised with the tapped area's renderer while gap editing is on.
        /// </summary>
        public event Action<Renderer> onAreaSettingEvent;

        private Renderer _adjustRenderer;                                   /// 正在调整砖缝的铺贴面

        void Update()
        {
            if (!Input.GetMouseButtonDown(0) || Camera.main == null || AppConfig.RoomSceneMeshRoot == null)
            {
                return;
            }
            // Rotation and offset are handled by PavingAreaController, patches by DMDemo.
            if (TouchManager.IsOverUI || AppConfig.IsEnableTileRotation || AppConfig.IsEnableTileOffset || AppConfig.IsEnableMesh)
            {
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            int layerMask = 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("Mesh");
            if (!Physics.Raycast(ray, out hit, 10000, layerMask))
            {
                return;
            }

            Transform area = hit.transform;
            if (area.GetComponent<PavingAreaScheme>() == null)
            {
                return;
            }

            if (AppConfig.IsEnableTileGap)
            {
                _adjustRenderer = area.GetComponent<Renderer>();
                if (onAreaSettingEvent != null)
                {
                    onAreaSettingEvent(_adjustRenderer);
                }
                return;
            }

            _PaveSelected(area);
        }

        /// <summary>
        /// 砖缝调整结束，保存该铺贴面的方案
        /// </summary>
        public void OnAdjustEnded()
        {
            if (_adjustRenderer != null)
            {
                RoomSceneInfo.SaveSchemeInfo(_adjustRenderer.gameObject);
            }
            _adjustRenderer = null;
        }

        /// <summary>
        /// Paves the tapped area with the chosen type and products. A pattern with fewer than two
        /// channels uses all four products as the pass panel set them (all the same product);
        /// otherwise channels beyond display_channel_number are left out.
        /// </summary>
        void _PaveSelected(Transform area)
        {
            if (PavingTypeItem == null || ProductItem_Main == null)
            {
                return;
            }

            int channelCount;
            int.TryParse(PavingTypeItem.display_channel_number, out channelCount);
            GoodsListItem[] goods = new GoodsListItem[] { ProductItem_Main, ProductItem_Red, ProductItem_Green, ProductItem_Blue };
            NewGoodsListItem[] products = new NewGoodsListItem[4];
            for (int i = 0; i < 4; i++)
            {
                if (goods[i] != null && (channelCount < 2 || i < channelCount))
                {
                    products[i] = new NewGoodsListItem(goods[i], goods[i].GetCurrentIndex());
                }
            }

            int gapImageType = ShaderUtility.GetGapImageType(area.GetComponent<Renderer>().sharedMaterial);
            OnPavingTile(PavingTypeItem, area, products[0], products[1], products[2], products[3], true, gapImageType == 0 ? (int)GapDirectionType.Cross : gapImageType);
        }

        /// <summary>
        /// Loads the product, mask and gap textures, then applies the paving type's PavingFactory
        /// method (method_name) to the area's material. isRecord adds an undo step first and saves
        /// the area's scheme afterwards; restoring passes false (a restored scheme saves its areas
        /// itself, once their gap and scale are set). gapImageType picks the gap image
        /// (GapDirectionType).
        /// </summary>
        public void OnPavingTile(PavingTypeItem pavingType, Transform area, NewGoodsListItem main, NewGoodsListItem red,
            NewGoodsListItem green, NewGoodsListItem blue, bool isRecord, int gapImageType)
        {
            if (pavingType == null || area == null || main == null || main.good == null)
            {
                return;
            }

            Renderer renderer = area.GetComponent<Renderer>();
            if (renderer == null || renderer.sharedMaterial == null)
            {
                return;
            }

            NewGoodsListItem[] products = new NewGoodsListItem[] { main, red, green, blue };
            List<NewGoodsListItem> productList = new List<NewGoodsListItem>(products);

            if (isRecord)
            {
                PavingAreaScheme scheme = area.GetComponent<PavingAreaScheme>();
                if (scheme != null)
                {
                    scheme.Record(pavingType, productList);
                }
            }

            // 0-3 产品图，4 遮罩图，5 砖缝图；回调可能立即返回，也可能在下载后返回
            Texture2D[] textures = new Texture2D[6];
            int pending = textures.Length;
            Action<int, Texture2D> onLoaded = (index, tex2D) =>
            {
                textures[index] = tex2D;
                if (--pending == 0)
                {
                    _Pave(pavingType, area, renderer.sharedMaterial, products, textures, gapImageType);
                    if (isRecord && area != null)
                    {
                        RoomSceneInfo.SaveSchemeInfo(new RoomSceneSchemeModel(area.gameObject, pavingType, productList));
                    }
                }
            };

            // 同一产品图只请求一次（AssetUtility 丢弃正在下载的同一地址的第二次请求），取到后交给用它的每个通道
            for (int i = 0; i < 4; i++)
            {
                int index = i;
                Predicate<NewGoodsListItem> same = p => p != null && p.good == products[index].good && p.index == products[index].index;
                if (products[i] == null || products[i].good == null)
                {
                    onLoaded(index, null);
                }
                else if (Array.FindIndex(products, 0, i, same) < 0)
                {
                    products[i].good.GetPicture_1024(tex2D =>
                    {
                        for (int j = index; j < 4; j++)
                        {
                            if (same(products[j]))
                            {
                                onLoaded(j, tex2D);
                            }
                        }
                    }, products[i].index);
                }
            }
            pavingType.GetImage(tex2D => onLoaded(4, tex2D), PavingType.Mask);
            pavingType.GetImage(tex2D => onLoaded(5, tex2D), PavingType.Gap, gapImageType);
        }

        void _Pave(PavingTypeItem pavingType, Transform area, Material mat, NewGoodsListItem[] products, Texture2D[] textures, int gapImageType)
        {
            if (area == null || mat == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(pavingType.shader_name))
            {
                Shader shader = Shader.Find(pavingType.shader_name);
                if (shader != null)
                {
                    mat.shader = shader;
                }
            }

            TextureInfo mainInfo = _CreateTextureInfo(products[0], textures[0], pavingType.main_offset, null);
            TextureInfo redInfo = _CreateTextureInfo(products[1], textures[1], pavingType.red_offset, pavingType.red_rotation);
            TextureInfo greenInfo = _CreateTextureInfo(products[2], textures[2], pavingType.green_offset, pavingType.green_rotation);
            TextureInfo blueInfo = _CreateTextureInfo(products[3], textures[3], pavingType.blue_offset, pavingType.blue_rotation);

            // The mask and gap scales are "how many tiles one image covers"; PavingFactory divides
            // the main tiling by them.
            TextureInfo maskInfo = new TextureInfo();
            maskInfo.Texture = textures[4];
            maskInfo.Size = mainInfo.Size;
            maskInfo.Scale = _ParseVector(pavingType.mask_scale_times, Vector2.one);
            maskInfo.Offset = _ParseVector(pavingType.mask_offset, Vector2.zero);
            maskInfo.Rotation = _ParseFloat(pavingType.mask_rotation);

            TextureInfo gapInfo = null;
            if (textures[5] != null)
            {
                gapInfo = new TextureInfo();
                gapInfo.Texture = textures[5];
                gapInfo.Size = mainInfo.Size;
                gapInfo.Scale = _ParseVector(pavingType.gap_scale_times, Vector2.one);
                gapInfo.Offset = _ParseVector(pavingType.gap_offset, Vector2.zero);
                gapInfo.Rotation = _ParseFloat(pavingType.gap_rotation);
            }

            // method_name names one of PavingFactory's layouts; an unknown name falls back to QD.
            string methodName = string.IsNullOrEmpty(pavingType.method_name) ? "QD" : pavingType.method_name.Trim();
            methodName = methodName.Substring(methodName.LastIndexOf('.') + 1);
            MethodInfo method = typeof(PavingFactory).GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
            if (method == null)
            {
                Debug.LogError("铺贴算法不存在：" + methodName);
                method = typeof(PavingFactory).GetMethod("QD", BindingFlags.Public | BindingFlags.Static);
            }
            method.Invoke(null, new object[] { mat, maskInfo, gapInfo, mainInfo, redInfo, greenInfo, blueInfo, area });

            ShaderUtility.SetGapImageType(mat, gapImageType);
        }

        static TextureInfo _CreateTextureInfo(NewGoodsListItem product, Texture2D texture, string offset, string rotation)
        {
            if (product == null || product.good == null)
            {
                return null;
            }

            TextureInfo info = new TextureInfo();
            info.Texture = texture;
            info.Size = _GetSize(product);
            info.Offset = _ParseVector(offset, Vector2.zero);
            info.Rotation = _ParseFloat(rotation);
            return info;
        }

        /// <summary>
        /// Index 0 is the whole product, sized by its horizontal and vertical text; any other index
        /// is a cut picture with its own size.
        /// </summary>
        static Vector2 _GetSize(NewGoodsListItem product)
        {
            if (product.index != 0)
            {
                List<CullPictureInfo> list = CullPictureInfoManager.FindListById(product.good.id);
                if (list != null && product.index < list.Count)
                {
                    return new Vector2(list[product.index].width, list[product.index].height);
                }
            }

            return new Vector2(_ParseFloat(product.good.horizontal), _ParseFloat(product.good.vertical));
        }

        /// <summary>
        /// "x,y" gives (x, y); a single number gives (n, n); empty text gives the default.
        /// </summary>
        static Vector2 _ParseVector(string text, Vector2 defaultValue)
        {
            if (string.IsNullOrEmpty(text))
            {
                return defaultValue;
            }

            string[] values = text.Split(',');
            float x = _ParseFloat(values[0]);
            float y = values.Length > 1 ? _ParseFloat(values[1]) : x;
            return new Vector2(x, y);
        }

        static float _ParseFloat(string text)
        {
            float value;
            return float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0f;
        }

        /// <summary>
        /// Gives the gap image name for a direction (GapDirectionType): Cross drops the direction
        /// tag, Horizontal and Vertical put AppConfig.Horizon or AppConfig.Vertical just before the
        /// extension (and before a "_v" version suffix), e.g. "Gap-001.png" with 2 gives
        /// "Gap-001-Hor.png". A name that already fits, or another type, is returned unchanged.
        /// </summary>
        public string ResetGapImageName(string name, int type)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            string suffix = name.Contains("_v") ? "_v." : ".";
            switch (type)
            {
                case (int)GapDirectionType.Cross:
                    return name.Replace(AppConfig.Horizon, string.Empty).Replace(AppConfig.Vertical, string.Empty);
                case (int)GapDirectionType.Horizontal:
                    if (name.Contains(AppConfig.Horizon))
                    {
                        return name;
                    }
                    return name.Contains(AppConfig.Vertical) ? name.Replace(AppConfig.Vertical + suffix, AppConfig.Horizon + suffix) : name.Replace(suffix, AppConfig.Horizon + suffix);
                case (int)GapDirectionType.Vertical:
                    if (name.Contains(AppConfig.Vertical))
                    {
                        return name;
                    }
                    return name.Contains(AppConfig.Horizon) ? name.Replace(AppConfig.Horizon + suffix, AppConfig.Vertical + suffix) : name.Replace(suffix, AppConfig.Vertical + suffix);
                default:
                    return name;
            }
        }

        /// <summary>
        /// Gets a gap image by its full file name, from the gap cache or else from the server's
        /// gap folder. The callback only runs when there is an image.
        /// </summary>
        public void DownloadImage(Action<Texture2D> callback, string imageName)
        {
            if (callback == null || string.IsNullOrEmpty(imageName))
            {
                return;
            }

            string cacheName = Path.GetFileNameWithoutExtension(imageName);
            Texture2D cached = Singleton<CacheManager>.Instance.GetPavingGapList.Find(item => item.Key.Equals(cacheName)).Value;
            if (cached != null)
            {
                cached.name = imageName;
                callback(cached);
                return;
            }

            ModelInfo.GetOfficialResourcePath(kvp =>
            {
                if (!kvp.Key || string.IsNullOrEmpty(kvp.Value.paving_gap))
                {
                    Debug.LogError("砖缝图路径获取失败：" + imageName);
                    return;
                }

                string url = Path.Combine(kvp.Value.paving_gap, imageName).Replace("\\", "/");
                AssetUtility.LoadImageImmediate(AppConfig.Official_Image_Paving_GapDirectory, url, tex2D =>
                {
                    if (tex2D == null)
                    {
                        Debug.LogError("砖缝图下载失败：" + imageName);
                        return;
                    }

                    Singleton<CacheManager>.Instance.AddImageToPavingGapList(cacheName, TextureUtility.Setting(tex2D, true, TextureWrapMode.Repeat));
                    Texture2D gap = Singleton<CacheManager>.Instance.GetPavingGapList.Find(item => item.Key.Equals(cacheName)).Value;
                    gap.name = imageName;
                    callback(gap);
                });
            }, false);
        }
    }
}
