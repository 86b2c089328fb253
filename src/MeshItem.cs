using UnityEngine;
using com.sytelor;

/// <summary>
/// 面片库的一项：一种面片形状（DMGenerator.AreaType）。
/// </summary>
public class MeshItem : MonoBehaviour {
    [SerializeField] private UILabel _name;

    private DMGenerator.AreaType _type;

    public void InfoSet (DMGenerator.AreaType type) {
        _type = type;
        _name.text = type.ToString();
    }

    /// <summary>
    /// Picked as a copy is (MeshControlContentPanel._OnCopy): the shape waits in MeshManager, and
    /// the next tap on the scene builds a new 1 × 1 patch of it there.
    /// </summary>
    private void OnClick () {
        Singleton<MeshManager>.Instance.Info = new MeshCopyInfo(null, _type, Vector2.one, MeshCopyInfo.ControlType.CREATE);
        Singleton<MeshManager>.Instance.CurMesh = null;
        Singleton<MeshManager>.Instance.ReleaseMeshControl();
        PopupManager.Prompt("请点击场景中任意位置生成面片!", 2f, 1f, false, null, 0f);
        MeshControlContentPanel.instance.Hide();
        MeshPanel.instance.Hide();
    }
}
