/*
 * Turns language names into short codes. CurrentLanguageAbbr maps the LeanLocalization language
 * name to a LanguageType member name. SystemLanguage folds the device language into "Chinese",
 * "English" or "Spanish", the names CurrentLanguageAbbr matches. Anything else, or a missing
 * Instance, falls back to English.
 */
using Lean;
using UnityEngine;

namespace com.sytelor {
    public class LanguageManager : Singleton<LanguageManager> {
        public string CurrentLanguageAbbr {
            get {
                if(Instance != null) {
                    // Matching uses exact names, so "Chinese" gives "zh" and "French" gives "en".
                    switch(LeanLocalization.CurrentLanguage) {
                    case "Chinese":
                        return LanguageType.zh.ToString();
                    case "English":
                        return LanguageType.en.ToString();
                    case "Spanish":
                        return LanguageType.es.ToString();
                    default:
                        return LanguageType.en.ToString();
                    }
                }
                return LanguageType.en.ToString();
            }
        }

        public string SystemLanguage {
            get {
                if(Instance != null) {
                    switch(Application.systemLanguage) {
                    case UnityEngine.SystemLanguage.Chinese:
                    // All three Chinese variants, simplified and traditional alike, map to
                    // "Chinese".
                    case UnityEngine.SystemLanguage.ChineseSimplified:
                    case UnityEngine.SystemLanguage.ChineseTraditional:
                        return UnityEngine.SystemLanguage.Chinese.ToString();
                    case UnityEngine.SystemLanguage.English:
                        return UnityEngine.SystemLanguage.English.ToString();
                    case UnityEngine.SystemLanguage.Spanish:
                        return UnityEngine.SystemLanguage.Spanish.ToString();
                    default:
                        return UnityEngine.SystemLanguage.English.ToString();
                    }
                }
                return UnityEngine.SystemLanguage.English.ToString();
            }
        }
    }
}
