/*
 * Reads camera control from touches on one button, where the number of pointers holding it picks
 * the mode. One pointer drags to rotate and two pointers pinch to zoom. Any other count still
 * computes rotation from touch 0, then resets the stored pointer ids and the drag state. Until
 * InitializeInput is called, and after DisableInput, GetCameraInput returns the last values
 * unchanged.
 */
using UnityEngine;

public class CameraInputProperties
{
	public Vector2 rotateCamera;
	public float zoomInOutCamera;
	/// <summary>
	/// Incremented on press and decremented on release of the camera button, so it counts the
	/// pointers on it.
	/// </summary>
	public int inputOnRotateZoomCameraButton;
}

public class CameraInput {

	/// <summary>
	/// Buttons are matched by GameObject name, so the scene object must carry exactly this name.
	/// </summary>
	public const string rotateZoomCameraButton = "MoveCameraButton";

	protected CameraInputProperties cameraInputProperties = new CameraInputProperties();
	private float speed = 100;
	private float angleMaxX = 360;
	private float angleMaxY = 360;
	private float posX;
	private float posY;
	private Vector2 returnedValues;
	/// <summary>
	/// x holds the id of the first pointer on the button and y the second. Ids are stored as
	/// floats, cast back to int, and used as indexes into Input.GetTouch.
	/// </summary>
	private Vector2 inputIds;
	protected bool initialized;
	private bool startTouch;
	private bool isMoving;
	private Vector2 touchPosition;

	public CameraInput() {}
	
	public void InitializeInput() 
	{
		if (!initialized)
		{
				UserInputManager.onButtonDown += Pressed;
				UserInputManager.onButtonUp += Released;
			initialized = true;
		}
		
	}
	
	protected void Released(GameObject button, int id) 
	{
		if (button.name == rotateZoomCameraButton)
		{
			cameraInputProperties.inputOnRotateZoomCameraButton--;
		}
	}
	
	protected void Pressed(GameObject button, int id) 
	{
		if (button.name == rotateZoomCameraButton)
		{
			cameraInputProperties.inputOnRotateZoomCameraButton++;
			if(cameraInputProperties.inputOnRotateZoomCameraButton == 1)
			{
				inputIds = new Vector2(id, inputIds.y);
			}
			else if (cameraInputProperties.inputOnRotateZoomCameraButton == 2)
			{
				inputIds = new Vector2(inputIds.x, id);
			}
		}
	}
	
	public CameraInputProperties GetCameraInput() 
	{
		if (initialized)
		{
			if (cameraInputProperties.inputOnRotateZoomCameraButton == 1)
			{	
				cameraInputProperties.rotateCamera = GetInputForRotate((int)inputIds.x);
				cameraInputProperties.zoomInOutCamera = 0;
			}
			else if (cameraInputProperties.inputOnRotateZoomCameraButton == 2)
			{
				cameraInputProperties.zoomInOutCamera = GetInputForZoom((int)inputIds.x, (int)inputIds.y);
				cameraInputProperties.rotateCamera = Vector2.zero;
				startTouch = false;
				isMoving = false;
			}
			else
			{
				cameraInputProperties.rotateCamera = GetInputForRotate((int)inputIds.x);
				startTouch = false;
				isMoving = false;
				cameraInputProperties.zoomInOutCamera = 0;
				inputIds = Vector2.zero;
			}

		}
		return cameraInputProperties;
	}

	public void DisableInput()
	{
		initialized = false;
		UserInputManager.onButtonDown -= Pressed;
		UserInputManager.onButtonUp -= Released;
	}

    /// <summary>
    /// Only index 0 produces rotation. On the first touched frame it stores the position and
    /// outputs zero. Movement is then ignored until it exceeds 0.2 × speed = 20 pixels on either
    /// axis. After that, each call returns the movement since the previous call, scaled so that a
    /// full screen width or height equals 360.
    /// </summary>
    public virtual Vector2 GetInputForRotate(int touchId)
    {
        if (touchId != 0)
        {
            return Vector2.zero;
        }
	    if (Input.touchCount > 0) {
	        if(!startTouch){
	            startTouch = true;
	            touchPosition = Input.GetTouch(touchId).position;
	            posY = 0;
	            posX = 0;
	        }

	        if(startTouch && !isMoving){
	            if(Mathf.Abs((touchPosition.x - Input.GetTouch(touchId).position.x) / speed) > 0.2f){
	                isMoving = true;
	                touchPosition.x =  Input.GetTouch(touchId).position.x;
	            }
	            if(Mathf.Abs((touchPosition.y - Input.GetTouch(touchId).position.y) / speed) > 0.2f){
	                isMoving = true;
	                touchPosition.y =  Input.GetTouch(touchId).position.y;
	            }
	        }

	        if(isMoving) {
	            // The axes are crossed: horizontal finger movement drives posY and vertical
	            // movement drives posX. Example: on a 1080-pixel-wide screen, moving 30 pixels
	            // left gives posY = 30 × 360 / 1080 = 10.
	            posY = (touchPosition.x - Input.GetTouch(touchId).position.x)  * angleMaxX / Screen.width;
	            touchPosition.x =  Input.GetTouch(touchId).position.x;
	            posX = (touchPosition.y - Input.GetTouch(touchId).position.y)  * angleMaxY / Screen.height;
	            touchPosition.y =  Input.GetTouch(touchId).position.y;
	        }
	    } else {
	            posX = 0;
	            posY = 0;
	    }
        returnedValues = new Vector2(posX, posY);
        return returnedValues;
	}

	/// <summary>
	/// Pinch measure: the previous finger distance minus the current distance, divided by screen
	/// width, so closing fingers give a positive value. Example: going from 400 to 300 pixels apart
	/// on a 1000-wide screen gives 0.1. Indexes outside the current touch count return 0.
	/// </summary>
	public virtual float GetInputForZoom(int touchIdFirst, int touchIdSecond)
	{
	    if(touchIdFirst <  0 || touchIdSecond < 0){
	        return 0;
	    }
	    if(touchIdFirst >= Input.touchCount || touchIdSecond >= Input.touchCount) {
	        return 0;
	    }
	    Touch touchZero = Input.GetTouch(touchIdFirst);
	    Touch touchOne = Input.GetTouch(touchIdSecond);

	    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
	    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
	    float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
	    float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

	    float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

	    return deltaMagnitudeDiff / Screen.width;

	}
}
