/*
 * Static helpers for Unity scene hierarchies and NGUI widgets. They cover depth-first child
 * lookup, reparenting and prefab copies that reset the local transform, and reuse of a parent's
 * existing children as a list pool. They also destroy objects and then unload assets, size and
 * truncate images and labels, and sort panels by depth. The two list builders create a copy only
 * for indices past the current child count, so sibling order matches the index passed to the
 * callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;


public class GameUtility : MonoBehaviour {
	/// <summary>
	/// 查找子对象
	/// </summary>
	/// <param name="trans"></param>
	/// <param name="childName"></param>
	/// <returns></returns>
	public static GameObject FindChild(Transform trans, string childName) {
		//1.直接寻找目标子对象
		Transform tran = trans.Find(childName);
		// Transform.Find matches only a direct child or a slash path, so a miss falls through to a
		// depth-first search in child index order where the first hit wins; null means no match
		// anywhere.
		if(tran != null) {
			return tran.gameObject;
		}
		//2.遍历孩子
		int num = trans.childCount;
		GameObject go = null;
		for(int i = 0; i < num; i++) {
			tran = trans.GetChild(i);
			go = GameUtility.FindChild(tran, childName);
			if(go != null) {
				return go;
			}
		}
		return null;

	}

	/// <summary>
	/// Looks up the first object with that name and returns its T, so a match lacking T yields null
	/// even if a deeper object with the same name has T.
	/// </summary>
	public static T FindChild<T>(Transform trans, string childName) where T : Component {
		GameObject go = GameUtility.FindChild(trans, childName);
		if(go == null) {
			return null;
		}
		return go.GetComponent<T>();
	}

	/// <summary>
	/// 添加子物体。
	/// </summary>
	/// <param name="target"></param>
	/// <param name="child"></param>
	public static void AddChildToTarget(Transform target, Transform child) {
		// The child ends at the target's origin with zero rotation and unit scale, and the whole
		// child subtree takes the target's layer.
		child.parent = target;
		child.localScale = Vector3.one;
		child.localPosition = Vector3.zero;
		child.localEulerAngles = Vector3.zero;
		GameUtility.ChangeChildLayer(child, target.gameObject.layer);
	}

	/// <summary>
	/// 更改某个对象的层级，包括全部的子对象（NGUI中组织界面的元素）
	/// </summary>
	/// <param name="t"></param>
	/// <param name="layer"></param>
	public static void ChangeChildLayer(Transform t, int layer) {
		t.gameObject.layer = layer;
		for(int i = 0; i < t.childCount; i++) {
			Transform trans = t.GetChild(i);
			trans.gameObject.layer = layer;
			//递归调用，将所有的子对象层级全部修改
			ChangeChildLayer(trans, layer);
		}
	}

	/// <summary>
	/// 创建物体
	/// </summary>
	/// <param name="parent">物体的父节点</param>
	/// <param name="prefab"></param>
	/// <returns></returns>
	public static GameObject CreatItem(GameObject parent, GameObject prefab) {
		// Naming the copy after the prefab drops the "(Clone)" suffix Instantiate adds. Only the
		// copy's root takes the parent's layer; its children keep their own.
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		go.name = prefab.name;
		if(go != null) {
			Transform trans = go.transform;
			trans.parent = parent.transform;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static GameObject CreatItem(GameObject parent, GameObject prefab, Vector3 pos, Vector3 scale) {
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		go.name = prefab.name;
		if(go != null) {
			Transform trans = go.transform;
			trans.parent = parent.transform;
			trans.localPosition = pos;
			trans.localRotation = Quaternion.identity;
			trans.localScale = scale;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>
	/// Pos is applied as a world position after parenting, so the object lands at pos wherever the
	/// parent sits, while rotation and scale stay local.
	/// </summary>
	public static GameObject CreatItemInWorld(GameObject parent, GameObject prefab, Vector3 pos) {
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		go.name = prefab.name;
		if(go != null) {
			Transform trans = go.transform;
			trans.parent = parent.transform;
			trans.position = pos;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>
	/// Reuses children by index before creating copies and calls initializePrefab(child, index) for
	/// every index below dataCount. Example: with 3 children and dataCount 5, children 0-2 are
	/// reactivated, and copies are appended as 3 and 4. With 5 children and dataCount 2, children
	/// 2-4 are hidden, not destroyed, so a later call can reuse them.
	/// </summary>
	public static void InstantiatePrefabList(int dataCount, Transform parentTrans, GameObject prefab, Action<GameObject, int> initializePrefab, Action complete = null) {
		var currentPrefabCount = parentTrans.childCount;
		if(!parentTrans.gameObject.activeSelf) {
			parentTrans.gameObject.SetActive(true);
		}
		if(currentPrefabCount <= dataCount) {
			for(int i = 0; i < dataCount; i++) {
				if(i < currentPrefabCount) {
					var currentPrefab = parentTrans.GetChild(i).gameObject;
					if(!currentPrefab.activeSelf) {
						currentPrefab.SetActive(true);
					}
					if(initializePrefab != null) {
						initializePrefab(currentPrefab, i);
					}
				} else {
					var instantiatePrefab = GameUtility.CreatItem(parentTrans.gameObject, prefab) as GameObject;
					if(initializePrefab != null) {
						initializePrefab(instantiatePrefab, i);
					}
				}
			}
		} else {
			for(int i = 0; i < currentPrefabCount; i++) {
				var currentPrefab = parentTrans.GetChild(i).gameObject;
				if(i < dataCount) {
					if(!currentPrefab.activeSelf) {
						currentPrefab.SetActive(true);
					}
					if(initializePrefab != null) {
						initializePrefab(currentPrefab, i);
					}
				} else {
					if(currentPrefab.activeSelf) {
						currentPrefab.SetActive(false);
					}
				}

			}
		}
		if(complete != null) {
			complete();
		}
	}

	/// <summary>
	/// Same pass as InstantiatePrefabList, except that surplus children beyond dataCount keep their
	/// active state. The scheme panel relies on this to fill the leading slots while the remaining
	/// empty slots stay visible.
	/// </summary>
	public static void InstantiateSchemePrefabList(int dataCount, Transform parentTrans, GameObject prefab, Action<GameObject, int> initializePrefab, Action complete = null) {
		var currentPrefabCount = parentTrans.childCount;

		if(!parentTrans.gameObject.activeSelf) {
			parentTrans.gameObject.SetActive(true);
		}
		if(currentPrefabCount <= dataCount) {
			for(int i = 0; i < dataCount; i++) {
				if(i < currentPrefabCount) {
					var currentPrefab = parentTrans.GetChild(i).gameObject;
					if(!currentPrefab.activeSelf) {
						currentPrefab.SetActive(true);
					}
					if(initializePrefab != null) {
						initializePrefab(currentPrefab, i);
					}
				} else {
					var instantiatePrefab = GameUtility.CreatItem(parentTrans.gameObject, prefab) as GameObject;
					if(initializePrefab != null) {
						initializePrefab(instantiatePrefab, i);
					}
				}
			}
		} else {
			for(int i = 0; i < currentPrefabCount; i++) {
				var currentPrefab = parentTrans.GetChild(i).gameObject;
				if(i < dataCount) {
					if(!currentPrefab.activeSelf) {
						currentPrefab.SetActive(true);
					}
					if(initializePrefab != null) {
						initializePrefab(currentPrefab, i);
					}
				}

			}
		}
		if(complete != null) {
			complete();
		}
	}

	/// <summary>
	/// 销毁物体
	/// </summary>
	/// <param name="target">销毁的物体</param>
	public static void SaveDestory(Transform target) {
		if(target != null) {
			SaveDestory(target.gameObject);
		}
	}

	public static void SaveDestory(GameObject target) {
		if(target != null) {
			GameObject.Destroy(target);
		}
		// Runs even when target is null. Destroy is deferred to the end of the frame, so the
		// object still exists while this unload and collection run.
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	/// <summary>
	/// 调整材质图大小
	/// </summary>
	/// <param name="standard"></param>
	/// <param name="originTex"></param>
	/// <param name="mTex"></param>
	public static void AdjustImageSize(int standard, Texture2D originTex, UITexture mTex) {
		// Fits the texture into a square box, rounding down by integer division. For example,
		// 400x300 with standard 200 gives width 200 and height 200*300/400 = 150, while a square
		// texture gets standard on both sides.
		if(originTex.width > originTex.height) {
			mTex.width = standard;
			mTex.height = standard * originTex.height / originTex.width;
		} else if(originTex.width < originTex.height) {
			mTex.width = standard * originTex.width / originTex.height;
			mTex.height = standard;
		} else {
			mTex.width = standard;
			mTex.height = standard;
		}
		mTex.mainTexture = originTex;
	}

	/// <summary>
	/// The widget first takes the texture's native size, then keepAspectRatio chooses which pinned
	/// side drives the other. If the other side still exceeds the box, the pinned side switches so
	/// that both sides fit.
	/// </summary>
	public static void AdjustImageSize(Vector2 standard, Texture2D originTex, UITexture mTex) {
		if(originTex.width > originTex.height) {
			mTex.width = originTex.width;
			mTex.height = originTex.height;
			mTex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			mTex.width = (int)standard.x;
			if(mTex.height > standard.y) {
				mTex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				mTex.height = (int)standard.y;
			}
		} else {
			mTex.width = originTex.width;
			mTex.height = originTex.height;
			mTex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			mTex.height = (int)standard.y;
			if(mTex.width > standard.x) {
				mTex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
				mTex.width = (int)standard.x;
			}
		}
		mTex.mainTexture = originTex;
	}

	/// <summary>
	/// 针对Label之间的换行
	/// </summary>
	public static void LabelWarp(UILabel label, string strContent, Action<bool> callback = null) {
		string realStr = string.Empty;
		// Wrap reports whether strContent fits in the label's height and returns the part that
		// fits. An empty result counts as fitting. On overflow, the last fitted character becomes
		// "..." and is shown, but when everything fits the label text is left unchanged.
		bool isCan = label.Wrap(strContent, out realStr, label.height);
		if(realStr.Length <= 0) {
			isCan = true;
		}
		if(!isCan) {
			realStr = realStr.Substring(0, realStr.Length - 1);
			realStr += "...";
			label.text = realStr;
		}
		if(callback != null) {
			callback(isCan);
		}
	}

	#region NGUI
	/// <summary>
	/// The panel list includes target itself. Inactive panels count only with includeInactive set.
	/// </summary>
	public static GameObject GetPanelDepthMaxMin(GameObject target, bool maxDepth, bool includeInactive) {
		var arr = GetPanelSorted(target, includeInactive);
		if(arr != null) {
			if(maxDepth) {
				return arr[arr.Count - 1].gameObject;
			}
			return arr[0].gameObject;
		}
		return null;
	}

	#region 排序
	private class CompareSubPanels : IComparer<UIPanel> {
		public int Compare(UIPanel left, UIPanel right) {
			return left.depth - right.depth;
		}
	}

	static List<UIPanel> GetPanelSorted(GameObject target, bool includeInactive = false) {
		// Returns null instead of an empty list, which GetPanelDepthMaxMin checks. Equal depths
		// may come in any order.
		var arr = target.transform.GetComponentsInChildren<UIPanel>(includeInactive);

		if(arr.Length > 0) {
			//泛型处理
			var list = new List<UIPanel>(arr);
			//将孩子按照大小排列
			list.Sort(new CompareSubPanels());
			return list;
		}

		return null;
	}
	#endregion
	#endregion

	//邮箱验证
	public bool IsEmail(string value) {
		string pattern = @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
		return Regex.IsMatch(value, pattern);
	}

	//判断非负数
	public static bool IsPositiveNum(string value) {
		float testFloat = 0;
		// Parseable text with a value of zero or more returns true, including "0"; negative or
		// unparseable text returns false.
		if(float.TryParse(value, out testFloat)) {//判断float类型
			if(testFloat < 0) {
				return false;
			}
			return true;
		}
		return false;
	}
}
