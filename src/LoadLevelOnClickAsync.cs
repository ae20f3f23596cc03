/*
 * On click, starts loading the named level in the background and, if a LoadingScreen instance
 * exists, starts its dot animation while waiting.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("NGUI/Examples/Load Level On Click Async")]
public class LoadLevelOnClickAsync : MonoBehaviour {

    public string levelName;

    void OnClick() {
    // A null or empty name loads nothing.
    if (!string.IsNullOrEmpty(levelName)) StartCoroutine(LoadNewLevel());
    }

    IEnumerator LoadNewLevel() {
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        if (LoadingScreen.Instance)
        {
            StartCoroutine(LoadingScreen.Instance.LabelUpdate());
            yield return async;
        }
    }
}
