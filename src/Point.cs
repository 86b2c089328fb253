/*
 * Indicator point highlight: SetColor shows the showPoint object, and ResetColor hides it.
 */
using UnityEngine;

public class Point : MonoBehaviour { 
    [SerializeField] private GameObject showPoint;
    public void SetColor() {
        showPoint.SetActive(true);
    }

    public void ResetColor() {
        showPoint.SetActive(false);
    }

    private void Start() {
    }

    void Update() {

    }
}
