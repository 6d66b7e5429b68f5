using UnityEngine;

/// <summary>
/// Jitters the camera around its start position for a few frames.
/// </summary>
public class CameraShake : MonoBehaviour {

    public Transform cameraTransform;
    public float fRadio; // 震动幅度

    private float fShakeCD = 0.001f; // 震动频率
    private Vector3 mCurrentPosition;
    private int nShakeCount; // 震动次数
    private float fShakeTime; // 震动时间点

    // Use this for initialization
    void Start()
    {
        if (cameraTransform == null)
        {
            cameraTransform = transform;
        }
        // The rest position is captured once at start; moving the camera later would make the
        // shake snap it back.
        mCurrentPosition = cameraTransform.localPosition;
    }

    // 震动相机 震动6次 自动停止震动
    public void setCameraShake()
    {
        nShakeCount = 6;
    }

    void Update()
    {
        // With a 0.001-second gap this effectively steps once per frame, so a shake lasts about 6
        // frames.
        if (fShakeTime + fShakeCD < Time.time && nShakeCount > 0)
        {
            nShakeCount--;
            float fValue = Random.Range(-fRadio, fRadio);
            if (nShakeCount == 0)
            {
                // The last step is forced to zero so the camera ends exactly at rest.
                fValue = 0;
            }
            fShakeTime = Time.time;
            cameraTransform.localPosition = mCurrentPosition + Vector3.one * fValue;
        }
    }
}
