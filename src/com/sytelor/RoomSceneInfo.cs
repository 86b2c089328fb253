/*
 * Keeps one cached paving scheme per room scene, writes it to JSON and a thumbnail, and replays it
 * onto the scene. Read lazily loads the shared instance from a file named by the current room
 * scene's id, or starts empty. SaveSchemeInfo and the delete methods edit its List of per-surface
 * RoomSceneSchemeModel entries. Save and SaveImage refresh those entries from live materials and
 * write the file, then Clean drops the cache so the next Read reloads from disk. RestoreSchemeInfo
 * walks the entries, rebuilding generated meshes as needed, and RestoreMeshPartInfo reapplies
 * tiles and shader settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.sytelor;
using com.sytelor.util;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// 房间场景类
    /// </summary>
    public class RoomSceneInfo
    {
        /// <summary>
        /// Shared instance behind every static method; null until the first Read and again after
        /// each Clean.
        /// </summary>
        private static RoomSceneInfo _instance = null;

        public string ID { get; private set; }

        /// <summary>
        /// Starts at 0.5; together with the reflection default of 1 and a null List, CanSave reads
        /// this as a scene with nothing to save.
        /// </summary>
        private double _exposure=0.5;//全局曝光度

        public double Explsure
        {
            get { return _exposure; }
            set
            {
                _exposure = value;
            }
        }

        private double _reflection=1;//全局反射度

        public double Reflection
        {
            get { return _reflection; }
            set
            {
                _reflection = value;
            }
        }

        /// <summary>
        /// Per-surface scheme entries; stays null until a SaveSchemeInfo or delete call creates it,
        /// and that null is part of CanSave's nothing-to-save test.
        /// </summary>
        public List<RoomSceneSchemeModel> List { get; private set; }

        /// <summary>
        /// SaveImage sets this to null when there is nothing to save; no other method here assigns
        /// it.
        /// </summary>
        public static Texture2D sceneImage;

        public bool IsNoFurniture { get; set; }

        /// <summary>
        /// Returns the cached instance if there is one; otherwise loads it from the current scene's
        /// JSON file, or creates an empty one (null List, default exposure and reflection) when no
        /// room scene is current or the file is absent.
        /// </summary>
        public static RoomSceneInfo Read()
        {
           
            // Raised on every call, cache hits included, before any early return.
            AppConfig.IsUsedRoomSceneInfo = true;

            if (_instance != null)
            {
                return _instance;
            }

            string path = GetPath();
            if (string.IsNullOrEmpty(path))
            {
                _instance = new RoomSceneInfo();
                return _instance;
            }

            if (File.Exists(path))
            {
                _instance = FileUtility.LoadObjectFromJsonFile<RoomSceneInfo>(path);
            }
            else
            {
                _instance = new RoomSceneInfo();
            }
            return _instance;
        }

        /// <summary>
        /// False only when exposure is still 0.5, reflection still 1 and List is null; an empty but
        /// non-null List already counts as something to save. It tests the values stored on the
        /// instance, not ShaderUtility's live ones.
        /// </summary>
        public static bool CanSave()
        {
            RoomSceneInfo info = RoomSceneInfo.Read();
            if (info.Explsure==0.5&&info.Reflection==1&&info.List==null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Refreshes every recorded surface from the scene, writes the JSON scheme, then captures a
        /// screenshot without UI as a 900-pixel-wide thumbnail that is passed to callback. When
        /// CanSave is false, callback receives null and nothing is written.
        /// </summary>
        public static void Save(Action<Texture2D> callback = null)
        {
		  	if(!CanSave())
            {
               if (callback != null)
                        callback(null);
            }
            else
            {
				  RoomSceneInfo info = RoomSceneInfo.Read();
				  // Lighting and reflection come from the current global shader values,
				  // overwriting whatever was loaded.
				  info.Explsure = ShaderUtility.GlobalLightIntensity;
				  info.Reflection = ShaderUtility.GlobalReflection;
				  if (AppConfig.CurrentRoomSceneInstance != null)//场景ID
				  {
					  info.ID = AppConfig.CurrentRoomSceneInstance.id;
				  }
				  if (info.List != null && AppConfig.RoomSceneMeshRoot != null)
				  {
					  // Walks a copy because SaveSchemeInfo replaces or appends entries in
					  // info.List while the walk runs.
					  new List<RoomSceneSchemeModel>(info.List).ForEach(item =>
					  {
						  // Surfaces on generated meshes sit under their own mesh object, as in
						  // SaveImage; otherwise the owning mesh is the text before the first
						  // underscore of the area name, e.g. "Floor_2" is looked up under "Floor".
						  string meshName = item.MeshName.Contains(AppConfig.MeshRootName) ? item.MeshName : item.AreaName.Split('_')[0];
						  Transform parent = AppConfig.RoomSceneMeshRoot.Find(meshName);
						  Transform target = null != parent ? parent.Find(item.AreaName) : null;
						  // Surfaces whose mesh or area is no longer found under RoomSceneMeshRoot
						  // are skipped and keep their previously saved entry.
						  if (target != null)
						  {
							  SaveSchemeInfo(target.gameObject);
						  }
					  });
				  }
				  Debug.Log(GetPath(false));
				  // The JSON is written synchronously here; the thumbnail is written later, inside
				  // the capture callback.
				  FileUtility.SaveObjectToJsonFile(GetPath(false), info);//场景方案

				  ScreenshotUtility.CaptureScreenWithoutUI(tex2D =>
				  {
					  // Keeps the aspect ratio at width 900 using integer division, e.g. a
					  // 1920x1080 capture gives 1080*900/1920 = 506 rows.
					  int height = tex2D.height * 900 / tex2D.width;
					  TextureScale.Bilinear(tex2D, 900, height);
					  FileUtility.SaveImageToCache(RoomSceneInfo.GetPath(true), tex2D);//场景缩略图
					  if (callback != null)
						  callback(tex2D);
				  }, true);
			}
            // Runs right after the capture is started, so the cache is already dropped when the
            // capture callback fires; that callback uses only the texture and GetPath, which reads
            // AppConfig. It also runs when nothing was saved, so the next Read reloads from disk.
            Clean();
        }

        /// <summary>
        /// Same refresh-and-write as Save but without a thumbnail; callback takes no arguments and
        /// is called whether or not anything was written.
        /// </summary>
        public static void SaveImage(Action callback)
        {
		  	if(!CanSave())
            {
			  sceneImage=null;
              if (callback != null)
                    callback();
            }
            else
            {
				  RoomSceneInfo info = RoomSceneInfo.Read();
				  info.Explsure = ShaderUtility.GlobalLightIntensity;
				  info.Reflection = ShaderUtility.GlobalReflection;
				  if (AppConfig.CurrentRoomSceneInstance != null)//场景ID
				  {
					  info.ID = AppConfig.CurrentRoomSceneInstance.id;
				  }
				  if (info.List != null && AppConfig.RoomSceneMeshRoot != null)
				  {
					  new List<RoomSceneSchemeModel>(info.List).ForEach(item =>
					  {
						  Transform target;
						  // Same mesh lookup as Save: generated meshes by their stored MeshName,
						  // other surfaces by the part of the area name before the first
						  // underscore.
						  if (item.MeshName.Contains(AppConfig.MeshRootName))
						  {
							  Transform parent = AppConfig.RoomSceneMeshRoot.Find(item.MeshName);
							  target = (parent != null) ? parent.Find(item.AreaName) : null;
						  }
						  else
						  {
							  string meshName = item.AreaName.Split('_')[0];
							  Transform parent = AppConfig.RoomSceneMeshRoot.Find(meshName);
							  target = (parent != null) ? parent.Find(item.AreaName) : null;
						  }

						  if (target != null)
						  {
							  SaveSchemeInfo(target.gameObject);
						  }
					  });
				  }
				  Debug.Log("path:" + GetPath(false));
				  FileUtility.SaveObjectToJsonFile(GetPath(false), info);//场景方案
				  if (callback != null)
						callback();
			}
            // Drops the cache in both branches, so later edits start from the file just written.
            Clean();
        }


        /// <summary>
        /// 保存场景（铺贴面）方案
        /// </summary>
        /// <param name="go"></param>
        public static void SaveSchemeInfo(GameObject go)
        {
            // A null go is ignored. Otherwise this snapshots the surface's current material state
            // into a new RoomSceneSchemeModel and stores it, keeping the paving type and product
            // list of an existing entry. go must have a parent and a Renderer, because both are
            // read here and in the model constructor.
            if (go == null)
            {
                return;
            }

            RoomSceneInfo info = RoomSceneInfo.Read();
            if (info.List == null)
            {
                // Once created, even an empty List makes CanSave return true.
                info.List = new List<RoomSceneSchemeModel>();
            }
            int index;
            // Surfaces of generated meshes are matched by mesh and area name together, so two
            // generated meshes can each hold an area of the same name; other surfaces are matched
            // by area name alone.
            if (go.transform.parent.name.Contains(AppConfig.MeshRootName))
            {
                index = info.List.FindIndex(item => item.MeshName == go.transform.parent.name && item.AreaName == go.name);
            }
            else
            {
                index = info.List.FindIndex(item => item.AreaName == go.name);
            }
            if (index >= 0)   // update some data option   
            {
                RoomSceneSchemeModel item = info.List[index];
                // Rebuilt from the live material, but the old entry's paving type and products are
                // carried over, because go alone does not supply them.
                RoomSceneSchemeModel model = new RoomSceneSchemeModel(go, item.PavingType, item.NewProductList);
                info.List[index] = model;
            }
            else
            {
                // A surface recorded for the first time gets no paving type and a null product
                // list.
                RoomSceneSchemeModel item = new RoomSceneSchemeModel(go, null, null);
                info.List.Add(item);
            }
        }

        /// <summary>
        /// Stores a ready-made model under the same matching rule as the GameObject overload,
        /// replacing any existing entry as a whole, paving type and products included.
        /// </summary>
        public static void SaveSchemeInfo(RoomSceneSchemeModel model)
        {
            if (model == null)
            {
                return;
            }
            RoomSceneInfo info = Read();
            if (info.List == null)
            {
                info.List = new List<RoomSceneSchemeModel>();
            }
            int index;
            if (model.MeshName.Contains(AppConfig.MeshRootName))
            {
                index = info.List.FindIndex(item => item.MeshName == model.MeshName && item.AreaName == model.AreaName);
            }
            else
            {
                index = info.List.FindIndex(item => item.AreaName.Equals(model.AreaName));
            }
            if (index >= 0)   // update some data option 
            {
                info.List[index] = model;

            }
            else
            {
                info.List.Add(model);
            }
        }

        /// <summary>
        /// 新增铺贴面的信息
        /// </summary>
        /// <param name="go"></param>
        /// <param name="target"></param>
        public static void SaveSchemeInfo(GameObject go, RoomSceneSchemeModel target)
        {
            // Null inputs are ignored. This always appends, with no duplicate check, a snapshot of
            // go that takes target's paving type and products.
            if (go == null || target == null)
                return;

            RoomSceneInfo info = RoomSceneInfo.Read();
            if (info.List == null)
            {
                info.List = new List<RoomSceneSchemeModel>();
            }
            RoomSceneSchemeModel model = new RoomSceneSchemeModel(go, target.PavingType, target.NewProductList);
            info.List.Add(model);
        }

        /// <summary>
        /// 删除场景里整个网格的数据
        /// </summary>
        /// <param name="go"></param>
        public static void DeleteSchemeInfo(GameObject go)
        {
            // A null go is ignored. Removes every entry whose MeshName equals go.name, that is,
            // all surfaces of one generated mesh; surfaces built from non-generated meshes carry
            // an empty MeshName.
            if (go == null)
            {
                return;
            }

            RoomSceneInfo info = RoomSceneInfo.Read();
            if (info.List == null)
            {
                info.List = new List<RoomSceneSchemeModel>();
            }
            List<RoomSceneSchemeModel> removeList = info.List.FindAll(item => item.MeshName == go.name);
            if (removeList != null)
            {
                foreach (var item in removeList)
                {
                    info.List.Remove(item);
                }
            }
        }


        /// <summary>
        /// 删除场景里单个铺贴面的数据
        /// </summary>
        /// <param name="go"></param>
        public static void DeleteSchemePartInfo(GameObject go, string name)
        {
            // A null go is ignored. Removes only the first entry whose MeshName is go.name and
            // whose AreaName is name; with no match the list is unchanged.
            if (go == null)
            {
                return;
            }

            RoomSceneInfo info = RoomSceneInfo.Read();
            if (info.List == null)
            {
                info.List = new List<RoomSceneSchemeModel>();
            }

			RoomSceneSchemeModel removeItem = info.List.Find(item => item.MeshName == go.name && item.AreaName == name);
            if (removeItem != null)
            {
                info.List.Remove(removeItem);
            }
        }

        /// <summary>
        /// 恢复场景保存的信息
        /// </summary>
        public static void RestoreSchemeInfo()
        {
            // Replays every saved entry onto the scene; does nothing when there are no entries or
            // no RoomSceneMeshRoot.
            RoomSceneInfo info = RoomSceneInfo.Read();
            if (info.List != null && AppConfig.RoomSceneMeshRoot != null)
            {
                info.List.ForEach(item =>
                {
                    Transform target;
                    Transform parent;
                    // Generated meshes are recreated first, from the stored area type (parsed by
                    // name with Enum.Parse, which throws on an unknown name), position, rotation,
                    // name, size and index. A null or other MeshName falls to the else branch,
                    // which finds the surface by area-name prefix.
                    if (item.MeshName != null && item.MeshName.Contains(AppConfig.MeshRootName))
                    {
                        //恢复网格
                        parent = MeshManager.RestoreMesh((DMGenerator.AreaType)Enum.Parse(typeof(DMGenerator.AreaType), item.AreaType), new Vector3((float)item.PosX, (float)item.PosY, (float)item.PosZ), new Quaternion((float)item.MeshRotationX, (float)item.MeshRotationY, (float)item.MeshRotationZ, (float)item.MeshRotationW), item.MeshName, new Vector2((float)item.SizeX, (float)item.SizeY), item.Index);
                        target = parent.transform.Find(item.AreaName);
                    }
                    else
                    {
                        string meshName = item.AreaName.Split('_')[0];
                        parent = AppConfig.RoomSceneMeshRoot.Find(meshName);
                        target = parent == null ? null : parent.Find(item.AreaName);
                    }

                    // Returning from the lambda skips only this entry; ForEach goes on with the
                    // next one.
                    if (target == null)
                    {
                        return;
                    }

                    // parent is passed as the GameObject whose visibility is restored, which
                    // matches IsShow, since IsShow was read from the surface's parent.
                    RestoreMeshPartInfo(parent.gameObject, target, item);
                });
            }
        }

        /// <summary>
        /// 恢复单个网格铺贴的信息
        /// </summary>
        /// <param name="go"></param>
        /// <param name="mesh"></param>
        /// <param name="item"></param>
        public static void RestoreMeshPartInfo(GameObject go, Transform mesh, RoomSceneSchemeModel item)
        {
            // Restores one surface in order: go's visibility from IsShow, then tiles, then gap and
            // texture settings on the surface's shared material, then the PavingAreaScheme record.
            // Because sharedMaterial is used, these changes reach every renderer that shares that
            // material.
            go.gameObject.SetActive(item.IsShow);
            int dirType = item.GapImageType;//从shaderUtility中获取砖缝方向值

            //原先数据中没有NewProductList列表，只有ProductList,由DoSerializalbe方法自动设值导致数据为null
            if (item.ProductList != null)
            {
                // Each ProductList good becomes an entry with index 0, e.g. two goods yield two
                // entries, both with index 0, replacing NewProductList.
                List<NewGoodsListItem> nList = new List<NewGoodsListItem>();
                item.ProductList.ForEach(i =>
                {
                    NewGoodsListItem n = new NewGoodsListItem();
                    n.good = i;
                    n.index = 0;
                    nList.Add(n);
                });
                item.NewProductList = nList;
            }

            if (item.NewProductList != null&&item.NewProductList.Count>0)
            {
                List<NewGoodsListItem> productList = item.NewProductList;

                int count = productList.Count;
                // A stored direction of 0 is paved as Cross.
                if (dirType == 0)
                {
                    //默认不为0
                    dirType = (int)GapDirectionType.Cross;
                }
                Debug.Log("砖缝方向类型:" + dirType);
                // Only one to four products are paved, filling OnPavingTile's four slots in order
                // with null for unused ones; five or more skip paving, but the shader settings
                // below still apply. Each good's current index is set from its saved index first.
                switch (count)
                {
                    case 1:
                        Debug.Log("1111111111111111");
                        productList[0].good.SetCurrentIndex(productList[0].index);
                        PavingManager.Instance.OnPavingTile(item.PavingType, mesh, productList[0], null,null,null, false, dirType);
                        break;
                    case 2:
                        Debug.Log("22222222222");
                        productList[0].good.SetCurrentIndex(productList[0].index);
                        productList[1].good.SetCurrentIndex(productList[1].index);
                        PavingManager.Instance.OnPavingTile(item.PavingType, mesh, productList[0], productList[1],null,null, false, dirType);
                        break;
                    case 3:
                        Debug.Log("3333333333333333333");
                        productList[0].good.SetCurrentIndex(productList[0].index);
                        productList[1].good.SetCurrentIndex(productList[1].index);
                        productList[2].good.SetCurrentIndex(productList[2].index);
                        PavingManager.Instance.OnPavingTile(item.PavingType, mesh, productList[0], productList[1], productList[2],null, false, dirType);
                        break;
                    case 4:
                        Debug.Log("4444444444444444444");
                        productList[0].good.SetCurrentIndex(productList[0].index);
                        productList[1].good.SetCurrentIndex(productList[1].index);
                        productList[2].good.SetCurrentIndex(productList[2].index);
                        productList[3].good.SetCurrentIndex(productList[3].index);
                        PavingManager.Instance.OnPavingTile(item.PavingType, mesh, productList[0], productList[1], productList[2], productList[3], false, dirType);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // With no products, only a horizontal or vertical gap direction is restored: the
                // gap texture's name plus ".png" is converted by ResetGapImageName, and the
                // downloaded texture is set on the material whenever the download completes,
                // possibly after this method returns.
                Debug.Log("bbbbbbbbbbbbbbbbbbbbbbbb");
                //未选择砖有砖缝方向数据进行设置
                if(dirType==(int)GapDirectionType.Horizontal || dirType == (int)GapDirectionType.Vertical)
                {
                    //当前材质的砖缝图名称
                    Material meshMat = mesh.GetComponent<Renderer>().sharedMaterial;
                    // The texture's name is read without a null check, so the material must
                    // already hold a gap texture here.
                    Texture meshTexture = ShaderUtility.GetGapTexture(meshMat);
                    string imageName = meshTexture.name + ".png";

                    //转换为横缝或竖缝名称
                    string tempName = PavingManager.Instance.ResetGapImageName(imageName, dirType);

                    //获取转换为的砖缝图纹理
                    Debug.Log("砖缝图方向名称:" + tempName);
                    PavingManager.Instance.DownloadImage(tex2D =>
                    {
                        ShaderUtility.SetGapTexture(meshMat, tex2D);
                    }, tempName);
                }
            }

            // Applied after the paving call, so these saved values are the last ones this method
            // writes to the material.
            Renderer renderer = mesh.GetComponent<Renderer>();
            Material renderMat = renderer.sharedMaterial;

            //着色器属性
            ShaderUtility.SetGlobalScale(renderMat, (float)item.Scale);
            ShaderUtility.SetGlobalRotation(renderMat, (float)item.Rotation);
            ShaderUtility.SetGlobalOffset(renderMat, new Vector2((float)item.OffsetX, (float)item.OffsetY));
            ShaderUtility.SetGapWidth(renderMat, (float)item.GapWith);
            ShaderUtility.SetGapColor(renderMat, new Color((float)item.GapColorR, (float)item.GapColorG, (float)item.GapColorB, (float)item.GapColorA));
            // A stored GapType of 0 is written as Solid, and the same 0 sets the gap direction to
            // Vertical below; any other GapType is written as stored, together with the stored
            // GapImageType.
            if (item.GapType == 0)//默认
            {
                ShaderUtility.SetGapType(renderMat, (int)GapType.Solid);
            }
            else
            {
            ShaderUtility.SetGapType(renderMat, item.GapType);
            }
            //砖缝方向
            if (item.GapType == 0)
            {
                ShaderUtility.SetGapImageType(renderMat, (int)GapDirectionType.Vertical);//默认为竖缝
            }
            else
            {
                ShaderUtility.SetGapImageType(renderMat, item.GapImageType);
            }

            // If the surface has a PavingAreaScheme, it is told its paving type and products.
            PavingAreaScheme pavingScheme = mesh.GetComponent<PavingAreaScheme>();

            if (pavingScheme != null)
            {
                pavingScheme.Set(item.PavingType, item.NewProductList);
            }
        }

        /// <summary>
        /// 恢复单个网格铺贴信息
        /// </summary>
        /// <param name="mesh"></param>
        public static void RestoreMeshSchemeInfo(Transform t, Transform target)
        {
            // Applies to t every entry whose MeshName equals target.name and whose AreaName equals
            // t.name. Unlike RestoreMeshPartInfo, it skips the ProductList conversion and
            // visibility, paves with direction 1, and writes GapType as stored without the 0
            // default.
            RoomSceneInfo info = RoomSceneInfo.Read();
            if (info.List == null)
            {
                Debug.Log("列表中没有对象！");
                return;
            }
            info.List.ForEach(item =>
            {
                if (item.MeshName != null && item.MeshName == target.name && item.AreaName == t.name)
                {
                    if (item.NewProductList != null)
                    {
                        List<NewGoodsListItem> productList = item.NewProductList;
                        // Same one-to-four slot mapping as RestoreMeshPartInfo; a null product
                        // list skips paving, but the shader values are still applied.
                        switch (productList.Count)
                        {
                            case 1:
                                Debug.Log("1111111111111111");
                                productList[0].good.SetCurrentIndex(productList[0].index);
					            PavingManager.Instance.OnPavingTile(item.PavingType, t, productList[0], null,null,null, false, 1);
                                break;
                            case 2:
                                Debug.Log("22222222222");
                                productList[0].good.SetCurrentIndex(productList[0].index);
                                productList[1].good.SetCurrentIndex(productList[1].index);
                                PavingManager.Instance.OnPavingTile(item.PavingType, t, productList[0], productList[1],null,null, false, 1);
                                break;
                            case 3:
                                Debug.Log("3333333333333333333");
                                productList[0].good.SetCurrentIndex(productList[0].index);
                                productList[1].good.SetCurrentIndex(productList[1].index);
                                productList[2].good.SetCurrentIndex(productList[2].index);
                                PavingManager.Instance.OnPavingTile(item.PavingType, t, productList[0], productList[1], productList[2],null, false, 1);
                                break;
                            case 4:
                                Debug.Log("4444444444444444444");
                                productList[0].good.SetCurrentIndex(productList[0].index);
                                productList[1].good.SetCurrentIndex(productList[1].index);
                                productList[2].good.SetCurrentIndex(productList[2].index);
                                productList[3].good.SetCurrentIndex(productList[3].index);
                                PavingManager.Instance.OnPavingTile(item.PavingType, t, productList[0], productList[1], productList[2], productList[3], false, 1);
                                break;
                            default:
                                break;
                        }
                    }

                    Renderer renderer = t.GetComponent<Renderer>();
                    Material renderMat = renderer.sharedMaterial;
                    ShaderUtility.SetGlobalScale(renderMat, (float)item.Scale);
                    ShaderUtility.SetGlobalRotation(renderMat, (float)item.Rotation);
                    ShaderUtility.SetGlobalOffset(renderMat, new Vector2((float)item.OffsetX, (float)item.OffsetY));
                    ShaderUtility.SetGapWidth(renderMat, (float)item.GapWith);
                    ShaderUtility.SetGapColor(renderMat, new Color((float)item.GapColorR, (float)item.GapColorG, (float)item.GapColorB, (float)item.GapColorA));
                    ShaderUtility.SetGapType(renderMat, item.GapType);

                    PavingAreaScheme pavingScheme = t.GetComponent<PavingAreaScheme>();

                    if (pavingScheme != null)
                    {
                        pavingScheme.Set(item.PavingType, item.NewProductList);
                    }
                }
            });
        }

        /// <summary>
        /// 清空场景方案
        /// </summary>
        public static void Clean()
        {
            // Empties the List as well as dropping the instance, so any caller still holding the
            // old RoomSceneInfo sees no entries; the next Read reloads from disk.
            if (_instance != null)
            {
                if (_instance.List != null)
                {
                    _instance.List.Clear();
                }
                _instance = null;
            }
        }

        /// <summary>
        /// 获得沙箱里的路径
        /// </summary>
        /// <returns></returns>
        private static string GetPath(bool isImage = false)
        {
            // Builds User_Data_RoomSceneDirectory + scene id + extension, e.g. id "r1" gives a
            // name ending in r1.json, or r1.jpg for the image; returns empty when no room scene is
            // current.
            if (AppConfig.CurrentRoomSceneInstance != null)
            {
                string currentId = AppConfig.CurrentRoomSceneInstance.id;
                string isImg = isImage ? ".jpg" : ".json";
                string savePath = AppConfig.User_Data_RoomSceneDirectory + currentId + isImg;
                return savePath;
            }
            return string.Empty;
        }

        public static bool IsExists()
        {
            // File.Exists returns false for the empty path that GetPath gives when no room scene
            // is current.
            return File.Exists(GetPath());
        }

        /// <summary>
        /// 获取场景中已铺贴网格的名字
        /// </summary>
        public static List<string> GetAllMeshName()
        {
            // Collects distinct generated-mesh names in first-seen order and skips entries of
            // other surfaces; returns an empty list when there are no entries.
            List<string> meshName = new List<string>();
            RoomSceneInfo info = RoomSceneInfo.Read();
            if (info.List == null)
            {
                return meshName;
            }
            info.List.ForEach(item =>
            {
                if (item.MeshName != null && item.MeshName.Contains(AppConfig.MeshRootName) && !meshName.Contains(item.MeshName))
                {
                    meshName.Add(item.MeshName);
                }
            });
            return meshName;
        }

        /// <summary>
        /// 判断某砖是否有在方案中使用
        /// </summary>
        /// <param name="id"></param>
        /// <param name="index"></param>
        public static bool FindGoodIsUse(string id, int index)
        {
            // True when any entry's product list holds a good with this id at this index; the same
            // id at a different index does not count.
            RoomSceneInfo info = RoomSceneInfo.Read();
            if (info == null || info.List == null)
                return false;
            List<List<NewGoodsListItem>> products = info.List.Select(item => item.NewProductList).ToList();
            for (int i = 0; i < products.Count; i++)
            {
                if (products[i] != null && products[i].Count > 0)
                {
                    for (int j = 0; j < products[i].Count; j++)
                    {
                        string goodId = products[i][j].good.id;
                        if (goodId == id && products[i][j].index == index)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first entry whose MeshName and AreaName both match, or null. Entries built
        /// from non-generated surfaces carry an empty MeshName, so parentName must be empty to find
        /// them.
        /// </summary>
        public static RoomSceneSchemeModel FindMeshInfoByName(string parentName, string name)
        {
            RoomSceneInfo info = RoomSceneInfo.Read();
            if (info == null || info.List == null)
            {
                return null;
            }
            RoomSceneSchemeModel item = info.List.Find(i => i.MeshName == parentName && i.AreaName == name);
            if (item != null)
            {
                return item;
            }
            return null;
        }
    }
}
