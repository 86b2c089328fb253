/*
 * Holds a saved paving scheme: global exposure and reflection plus one RoomSceneSchemeModel per
 * paved area. Restore turns that data back into scene state. It rebuilds or finds each area's
 * transform, feeds up to four goods to PavingManager, writes the saved scale, rotation, offset and
 * gap settings onto the area's material, and records the result in RoomSceneInfo. It finishes by
 * applying exposure and reflection globally.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
	public class PaveSchemeModel : ItemModel
	{
		/// <summary>
		/// Defaults of 0.5 exposure and 1 reflection are kept when the saved data does not set
		/// them.
		/// </summary>
		double _exposure = 0.5f;
		public double Exposure { get { return _exposure; } private set { _exposure = value; } }
		double _reflection = 1f;
		public double Reflection { get { return _reflection; } private set { _reflection = value; } }
		public List<RoomSceneSchemeModel> List { get; set; }

		public PaveSchemeModel()
		{

		}

		/// <summary>
		/// Clears all meshes, the room scene list and the paving areas, then rebuilds each saved
		/// area and saves it to the room scene list. Exposure and Reflection are applied at the end,
		/// even when the list is null.
		/// </summary>
		public void Restore(Action finish = null)
		{
			// Both the saved list and a mesh root are needed; if either is missing, only the final
			// lighting and finish run.
			if (List != null && AppConfig.RoomSceneMeshRoot != null)
			{
				Singleton<MeshManager>.Instance.DeleteAllMesh();
				if (RoomSceneInfo.Read().List != null)
					RoomSceneInfo.Read().List.Clear();

				PavingAreaUtility.Reset();

				// Lighting is held at default values while areas are repaved; the saved values
				// replace them at the end.
				ShaderUtility.GlobalLightIntensity = 0.5f;
				ShaderUtility.GlobalReflection = 1f;

				List.ForEach((item) =>
				{
					Transform area = null;
					// Names containing AppConfig.MeshRootName mark generated meshes, which are
					// recreated from the saved type, position, rotation, size and index.
					// Enum.Parse throws if AreaType is not a DMGenerator.AreaType name.
					if (item.MeshName != null && item.MeshName.Contains(AppConfig.MeshRootName))
					{
						var mesh = MeshManager.RestoreMesh((DMGenerator.AreaType)Enum.Parse(typeof(DMGenerator.AreaType), item.AreaType),new Vector3((float)item.PosX, (float)item.PosY, (float)item.PosZ),new Quaternion((float)item.MeshRotationX, (float)item.MeshRotationY, (float)item.MeshRotationZ, (float)item.MeshRotationW),item.MeshName, new Vector2((float)item.SizeX, (float)item.SizeY),item.Index);
						area = mesh.transform.Find(item.AreaName);
					}
					else
					{
						// Existing areas sit under a group named by the text before the first '_':
						// "Floor_01" is looked up under "Floor".
						string areaType = item.AreaName.Split('_')[0];
						Transform type = AppConfig.RoomSceneMeshRoot.Find(areaType);
						area = type == null ? null : type.Find(item.AreaName);
					}
				
					// The return leaves only this item's lambda, so ForEach goes on; finish runs
					// here for each missing area and again at the end.
					if (area == null)
					{
						if (finish != null)
							finish();
					
						return;
					}

					if (item.ProductList != null)
					{
						// The old ProductList is converted to goods with index 0 and overwrites
						// NewProductList.
						List<NewGoodsListItem> nList = new List<NewGoodsListItem>();
						item.ProductList.ForEach((i) =>
						{
							NewGoodsListItem good = new NewGoodsListItem(i , 0);
							nList.Add(good);
						});

						item.NewProductList = nList;
					}
					if (item.NewProductList != null && item.NewProductList.Count > 0)
					{
						List<NewGoodsListItem> goods = item.NewProductList;
						// One to four goods fill the paving slots in order, each set to its saved
						// index first; more than four leaves the area unpaved.
						switch (goods.Count)
						{
						case 1:
							Debug.Log("1111111111111111");
							goods[0].good.SetCurrentIndex(goods[0].index);
							Singleton<PavingManager>.Instance.OnPavingTile(item.PavingType, area, goods[0], null, null, null, false, 1);
							break;
						case 2:
							Debug.Log("22222222222");
							goods[0].good.SetCurrentIndex(goods[0].index);
							goods[1].good.SetCurrentIndex(goods[1].index);
							Singleton<PavingManager>.Instance.OnPavingTile(item.PavingType, area, goods[0], goods[1], null, null, false, 1);
							break;
						case 3:
							Debug.Log("3333333333333333333");
							goods[0].good.SetCurrentIndex(goods[0].index);
							goods[1].good.SetCurrentIndex(goods[1].index);
							goods[2].good.SetCurrentIndex(goods[2].index);
							Singleton<PavingManager>.Instance.OnPavingTile(item.PavingType, area, goods[0], goods[1], goods[2], null, false, 1);
							break;
						case 4:
							Debug.Log("4444444444444444444");
							goods[0].good.SetCurrentIndex(goods[0].index);
							goods[1].good.SetCurrentIndex(goods[1].index);
							goods[2].good.SetCurrentIndex(goods[2].index);
							goods[3].good.SetCurrentIndex(goods[3].index);
							Singleton<PavingManager>.Instance.OnPavingTile(item.PavingType, area, goods[0], goods[1], goods[2], goods[3], false, 1);
							break;
						}
					}
					Renderer areaRenderer = area.GetComponent<Renderer>();
					// sharedMaterial is the material asset itself, so these settings reach every
					// renderer that shares it. The area must carry a Renderer.
					Material mat = areaRenderer.sharedMaterial;

					ShaderUtility.SetGlobalScale(mat, (float)item.Scale);
					ShaderUtility.SetGlobalRotation(mat, (float)item.Rotation);
					ShaderUtility.SetGlobalOffset(mat, new Vector2((float)item.OffsetX, (float)item.OffsetY));

					ShaderUtility.SetGapWidth(mat, (float)item.GapWith);
					ShaderUtility.SetGapColor(mat, new Color((float)item.GapColorR, (float)item.GapColorG, (float)item.GapColorB, (float)item.GapColorA));
					ShaderUtility.SetGapType(mat, item.GapType);

					// The PavingAreaScheme component is optional; areas without it still get their
					// material settings.
					PavingAreaScheme scheme = area.GetComponent<PavingAreaScheme>();
					if (scheme != null)
					{
						scheme.Set(item.PavingType, item.NewProductList);
					}
					// Saved to the room's info as a paved area is, once its gap and scale are set.
					RoomSceneInfo.SaveSchemeInfo(new RoomSceneSchemeModel(area.gameObject, item.PavingType, item.NewProductList));
				});
			}

			// Runs even when the guard above skipped the rebuild.
			ShaderUtility.GlobalLightIntensity = (float)Exposure;
			ShaderUtility.GlobalReflection = (float)Reflection;

			if (finish != null)
				finish();
		}
	}
}
