/*
 * Jolts the main camera diagonally by a random offset every 0.01 seconds for 0.3 seconds, then
 * snaps it back to the position recorded when this component was enabled.
 */
using UnityEngine;

public class CameraShakeOneShot : MonoBehaviour {
    Vector3 originalCameraPosition;
    float shakeAmt;
    Camera mainCamera;

    void Awake() {
        mainCamera = Camera.main;
    }

    void OnEnable() {
        originalCameraPosition = mainCamera.transform.position;
    }

    public void Shake(float amount = 0.1f) {
        shakeAmt = amount;
        InvokeRepeating("CameraShake", 0f, .01f);
        Invoke("StopShaking", 0.3f);
    }

    void CameraShake() {
        if (shakeAmt > 0) {
            // The offset is uniform in [-amount, amount] and adds to the current position, so the
            // camera drifts until StopShaking resets it.
            float quakeAmt = Random.value * shakeAmt * 2 - shakeAmt;
            Vector3 pp = mainCamera.transform.position;
            pp.y += quakeAmt;
            pp.x += quakeAmt;
            mainCamera.transform.position = pp;
        }
    }

    void StopShaking() {
        CancelInvoke("CameraShake");
        mainCamera.transform.position = originalCameraPosition;
    }
}
