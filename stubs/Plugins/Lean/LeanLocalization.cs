// Stand-in for Lean Localization's LeanLocalization: the current language name.
using UnityEngine;

namespace Lean
{
    public partial class LeanLocalization : MonoBehaviour
    {
        public static string CurrentLanguage { get; set; }
    }
}
