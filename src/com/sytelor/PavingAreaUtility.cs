using UnityEngine;

namespace com.sytelor
{
    public static class PavingAreaUtility
    {
        /// <summary>
        /// Puts every paving area of the current room back to the material it was loaded with and
        /// forgets its paving type and products.
        /// </summary>
        public static void Reset()
        {
            if (AppConfig.RoomSceneMeshRoot == null)
            {
                return;
            }

            PavingAreaScheme[] schemes = AppConfig.RoomSceneMeshRoot.GetComponentsInChildren<PavingAreaScheme>(true);
            for (int i = 0; i < schemes.Length; i++)
            {
                schemes[i].Reset();
            }
        }
    }
}
