/*
 * Base class for the game's camera rigs. InitializeCamera sets per-layer culling distances and
 * stores the audio listener, and each Follow call moves that listener onto the camera's pose.
 * Subclasses override the virtual hooks, most of which do nothing here, and they shake the camera
 * relative to originalCamPosition, which GetOriginalCamPosition must capture first.
 * InitializeCamera must run before Follow, since Follow uses the listener it stores.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public abstract class GenericCameraScript : MonoBehaviour 
{
    public Camera myCamera;
    protected Transform target;
    public Transform rotateAroundTransform;
    public Transform zoomTransform;
    float lowDistanceToView = 120.0f;
    float mediumDistanceToView = 50.0f;
    float highDistanceToView = 20.0f;
    float propsDistanceToView = 0.05f;
	float coeficient = 20;

    float[] cullingDistances;
    internal bool resetPress = false;
    Transform audioListener;
    /// <summary>
    /// Resting local position of the camera, shared with subclasses as the centre of their shake
    /// offsets.
    /// </summary>
    internal Vector3 originalCamPosition;

    public virtual void InitializeCamera(Transform plane, QualityLevel qualityLevel, Transform listenerHolder, CameraProperties camProperties){
        SetCameraLayers(qualityLevel);
        audioListener = listenerHolder;
    }

    public virtual void SetCameraLayers(QualityLevel qualityLevel){
        SetCullingDistance();
    }

    void SetCullingDistance(){
        cullingDistances = new float[32];
        // Low, Medium and High give 120, 50 and 20 times 1000/20, which is 6000, 2500 and 1000.
        // Props is 0.05 times 1000, which is 50, with no divisor. Other layers stay 0, which Unity
        // treats as the far clip plane. Every layer name used here must exist, since an unknown
        // name maps to -1, which is out of range.
        cullingDistances[LayerMask.NameToLayer("Low")] = lowDistanceToView * 1000 / coeficient;
        cullingDistances[LayerMask.NameToLayer("Medium")] = mediumDistanceToView * 1000 / coeficient;
        cullingDistances[LayerMask.NameToLayer("High")] = highDistanceToView * 1000 / coeficient;
        cullingDistances[LayerMask.NameToLayer("Props")] = propsDistanceToView * 1000;
        myCamera.layerCullDistances = cullingDistances;
    }

    public virtual void SetTarget(Transform target){
        this.target = target;
    }
    
    public virtual void EnableCamera(bool state){
        myCamera.enabled = state;
    }

    public virtual void GetOriginalCamPosition(){
        originalCamPosition = myCamera.transform.localPosition;
    }

    public virtual void SetOriginalCamPosition(){
        myCamera.transform.localPosition = originalCamPosition;
    }

    public virtual void IntroAnimation(){}

    public virtual void SkipIntroAnimation(){}

    public virtual void ActivateDisplay(){
        Singleton<LevelManager>.Instance.ShowDisplayInfo(false);
    }

    public virtual void Follow(){
        audioListener.position = myCamera.transform.position;
        audioListener.rotation = myCamera.transform.rotation;
    }

    /// <summary>
    /// Shaders get the inverse of a rotation about Z by the camera's roll; for example, a 30 degree
    /// roll yields a -30 degree rotation.
    /// </summary>
    public virtual void DoNotRotateTrees(){
        //Hack to eliminate rotating trees in exterior camera
        Shader.SetGlobalMatrix("_TFCR", Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(myCamera.transform.rotation.eulerAngles.z, Vector3.forward), Vector3.one).inverse);
    }

    public virtual void ShakeCamera(){}

    public virtual void SetDistanceAndVelocity(float distance, float velo){}

    public virtual void ResetCameraPosition(){}

    public virtual void RotateCamera(Vector2 input){}

    public virtual void ZoomCamera(float input){}

    public virtual void SetCameraPosition(float oldXPoz, float oldZPoz, float oldXPozTarget, float oldZPozTarget){}
}
