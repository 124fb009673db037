/*
 * Owns the plane's cameras and routes every view command to whichever one is active.
 * InitializeCameraManager must run first: it instantiates each camera prefab under its parent,
 * initializes them all, then enables only the default. After that, SwitchCamera or NextCamera
 * change the active index, and UpdateCamera must be called each frame so the active camera follows
 * and, while turbulence lasts, shakes. A turbulence shake runs for a random whole number of
 * seconds from 10 to 19. It then restores camera positions, stops the turbulence sound and may
 * start the seat belt routine.
 */
using UnityEngine;

/// <summary>
/// Pairs a camera prefab with the Transform it is instantiated under.
/// </summary>
[System.Serializable]
public class PlaneCamera
{
    public Transform parentObject;
    public GameObject camera;
}


public class CameraManager: MonoBehaviour
{

    public GameObject extCamera;

    /// <summary>
    /// Every forwarding method dereferences this, so nothing but InitializeCameraManager may be
    /// called before initialization.
    /// </summary>
    private GenericCameraScript activeCamera;
    GenericCameraScript[] allCameras;
    private int currentCamera;
    private int maxCameras;

    private Transform audioListener;

    private bool shakeCamera = false;
    private float shakeElapsedTime;
    private float shakeDuration = 5;

    public void InitializeCameraManager(Transform target,PlaneCamera[] planeCameras,int defaultCamera,QualityLevel qualityLevel, Transform listenerHolder,CameraProperties cameraProperties)
    {
        maxCameras = planeCameras.Length;
        audioListener = listenerHolder;
     
        allCameras = new GenericCameraScript[maxCameras];
        for(int i=0;i< planeCameras.Length; i++)
        {
            // A prefab without a GenericCameraScript leaves a null slot, which only the loops with
            // a null check pass over.
            GameObject newCamera = Instantiate(planeCameras[i].camera,planeCameras[i].parentObject);
            allCameras[i] = newCamera.GetComponent<GenericCameraScript>();
        }
        
        // defaultCamera must be a valid index, or this throws before any camera is initialized.
        activeCamera = allCameras[defaultCamera];

        for(int i=0;i< allCameras.Length; i++)
        {
            if (allCameras[i] == null)
                continue;

            allCameras[i].InitializeCamera(target, qualityLevel, audioListener,cameraProperties);
               
        }

        SwitchCamera(defaultCamera);
    }


    public void SkipIntroAnimation()
    {

        for(int i=0;i< allCameras.Length; i++)
        {
            if (allCameras[i] == null)
                continue;
            allCameras[i].SkipIntroAnimation();
        }
    }


    /// <summary>
    /// Starting calls GetOriginalCamPosition on every camera, and stopping calls
    /// SetOriginalCamPosition. Both reset the timer and roll a new duration: the int overload of
    /// Random.Range excludes its max, so the result is 10 to 19.
    /// </summary>
    public void ShakingCamera(bool val)
    {
        shakeCamera = val;
        shakeElapsedTime = 0f;
        shakeDuration = UnityEngine.Random.Range(10, 20);
        for (int i = 0; i < allCameras.Length; i++)
        {
            if (allCameras[i] == null)
                continue;
            if (shakeCamera)
            {
                allCameras[i].GetOriginalCamPosition();
            }
            else
            {
                allCameras[i].SetOriginalCamPosition();
            }
        }
    }

    public void PrepareCameraForShake()
    {
        Debug.Log("PrepareCameraForShake");
        for (int i = 0; i < allCameras.Length; i++)
        {
            allCameras[i].GetOriginalCamPosition();
        }
    }

    public void StopShakingCamera()
    {
        for (int i = 0; i < allCameras.Length; i++)
        {
            allCameras[i].SetOriginalCamPosition();
        }
    }

    public void CameraShakeForFire()
    {
        activeCamera.ShakeCamera();
    }

    public void DoNotRotateTrees()
    {
        activeCamera.DoNotRotateTrees();
    }

    /// <summary>
    /// Runs once per frame: follow, shake, then advance the timer. Once shakeElapsedTime reaches
    /// shakeDuration, the else branch ends the shake. It runs only once, because
    /// ShakingCamera(false) clears shakeCamera. A 12-second shake at 60 fps lasts about 720 frames.
    /// </summary>
    public void UpdateCamera()
    {
       activeCamera.Follow();

        if (shakeCamera)
        {
            activeCamera.ShakeCamera();
        }

        if (shakeElapsedTime < shakeDuration && shakeCamera)
        {
            shakeElapsedTime += Time.deltaTime;
        }
        else if(shakeCamera)
        {
            ShakingCamera(false);
            Singleton<SoundsEffects>.Instance.StopSoundInstant(SoundEffectType.Turbulence);
            if (Singleton<LevelManager>.Instance.planeEngine.GetSeatBeltStatus())
            {
                Singleton<LevelManager>.Instance.StartCanTakeOffSeatBelt(false);
            }
        }
        
    }

    public void SwitchCamera(int newCamera)
    {
        DisableAll();       
        currentCamera = newCamera;     
        allCameras[newCamera].EnableCamera(true);
        activeCamera = allCameras[newCamera];
    }


    /// <summary>
    /// Cycles in array order and wraps past the end, so with three cameras index 2 goes to 0.
    /// Unlike SwitchCamera, it also calls ActivateDisplay on the new camera.
    /// </summary>
    public void NextCamera()
    {
        currentCamera += 1;

        if (currentCamera >= maxCameras)
        {
            currentCamera = 0;
        }

        DisableAll();
        allCameras[currentCamera].EnableCamera(true);
        allCameras[currentCamera].ActivateDisplay();
        activeCamera = allCameras[currentCamera];
    }


    public void ChangeTarget(Transform target)
    {
        activeCamera.SetTarget(target);
    }

    public Transform GetActiveCameraTransform()
    {
        return activeCamera.transform;
    }

    public Camera GetActiveCamera()
    {
        return activeCamera.myCamera;
    }

    public GenericCameraScript GetActiveCameraScript()
    {
        return activeCamera;
    }

    /// <summary>
    /// Index 1 counts as the interior view, so that camera must be second in the planeCameras
    /// array.
    /// </summary>
    public bool IsInteriorCamera()
    {
        if (currentCamera == 1)
            return true;
        else
            return false;
    }

    public void DisableAll()
    {
        for (int i = 0; i < allCameras.Length; i++)
        {
            if (allCameras[i] == null)
                continue;
            allCameras[i].EnableCamera(false);
        }
    }

    internal void ResetCameraPosition()
    {
        activeCamera.ResetCameraPosition();
    }

    public void RotateCamera(Vector2 input)
    {
        activeCamera.RotateCamera(input);
    }

    public void ZoomCamera(float input)
    {
        activeCamera.ZoomCamera(input);
    }

    public virtual void SetCameraPosition(float oldXPozCam, float oldZPozCam, float oldXPozTarget, float oldZPozTarget)
    {
        activeCamera.SetCameraPosition(oldXPozCam, oldZPozCam, oldXPozTarget, oldZPozTarget);
    }

    public void DestroyAllCameras()
    {
        for (int i = 0; i < allCameras.Length; i++)
        {
            Destroy(allCameras[i].gameObject);
        }
           Destroy(this);
    }

    /// <summary>
    /// Returns a one-based number, so index 0 gives 1.
    /// </summary>
    public int GetIntCurrentCamera()
    {
        return currentCamera + 1;
    }
}
