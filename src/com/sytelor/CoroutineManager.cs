/*
 * Runs coroutines for callers without their own MonoBehaviour by starting them on the singleton
 * instance, logging an error when none exists.
 */
using System.Collections;
using UnityEngine;

namespace com.sytelor {
    public class CoroutineManager : Singleton<CoroutineManager> {

        public static void Excute(IEnumerator coroutine) {
            if(Instance != null) {
                Instance.StartCoroutine(coroutine);
            } else {
                Debug.LogError("Instance is null");
            }
        }
    }
}
