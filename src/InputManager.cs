/*
 * Tracks held state for the left and right arrow keys and their A and D alternates. It answers
 * queries for key holds, the Return key, touches or clicks inside a screen rectangle, and
 * horizontal tilt. Update sets each held flag on the key's down event and clears it on the up
 * event, so the getters reflect the state after this object's last Update. Remote-debug flags let
 * editor runs read the accelerometer as if on a device, and they are cleared on every non-editor
 * platform.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
	private static InputManager instance;
	
	public bool remotedebug_android = true;
	public bool remotedebug_iphone = true;
	
	private bool buttonRightPressed = false, buttonLeftPressed = false;
	private bool ALTbuttonRightPressed = false, ALTbuttonLeftPressed = false;

	readonly KeyCode buttonRight = KeyCode.RightArrow;
	readonly KeyCode buttonLeft = KeyCode.LeftArrow;
	readonly KeyCode ALTbuttonRight = KeyCode.D;
	readonly KeyCode ALTbuttonLeft = KeyCode.A;

	public static InputManager Instance
	{
		get{return instance;}
	}
	
	void Awake() 
	{
		// Outside the Windows and macOS editors both remote-debug flags are forced off, whatever
		// the inspector set.
		if(Application.platform != RuntimePlatform.WindowsEditor 
		&& Application.platform != RuntimePlatform.OSXEditor)
		{
			remotedebug_android = false;
			remotedebug_iphone = false;
		}
		
		if(remotedebug_iphone == true &&  
			remotedebug_android == true)
		{
			Debug.LogWarning("RemoteDebug Activated to Two Platforms!");
		}
		
		instance = this;
       	
		buttonLeftPressed = false;
		buttonRightPressed = false;
	}
	
	void Update()
	{
		// Each key uses a two-state toggle: while released only a down event is checked, and while
		// held only an up event, so one press sets the flag once.
		if(buttonLeftPressed == false)
		{
			if(Input.GetKeyDown(buttonLeft) == true)
			{
				buttonLeftPressed = true;
			}
		}
		else
		{
			if(Input.GetKeyUp(buttonLeft) == true)
			{
				buttonLeftPressed = false;
			}
		}

		if(buttonRightPressed == false)
		{
			if(Input.GetKeyDown(buttonRight) == true)
			{
				buttonRightPressed = true;
			}
		}
		else
		{
			if(Input.GetKeyUp(buttonRight) == true)
			{
				buttonRightPressed = false;
			}
		}
		/* AltButtons */
		if(ALTbuttonLeftPressed == false)
		{
			if(Input.GetKeyDown(ALTbuttonLeft) == true)
			{
				ALTbuttonLeftPressed = true;
			}
		}
		else
		{
			if(Input.GetKeyUp(ALTbuttonLeft) == true)
			{
				ALTbuttonLeftPressed = false;
			}
		}

		if(ALTbuttonRightPressed == false)
		{
			if(Input.GetKeyDown(ALTbuttonRight) == true)
			{
				ALTbuttonRightPressed = true;
			}
		}
		else
		{
			if(Input.GetKeyUp(ALTbuttonRight) == true)
			{
				ALTbuttonRightPressed = false;
			}
		}
	}
	
	public bool GetAnyTouch()
	{	
		return(Input.GetKeyDown(KeyCode.Return));
	}

	public bool GetTouchOn(Rect region)
	{
		bool returnValue = false;
		
		// Touches take priority, so when any touch exists, mouse clicks are ignored that frame.
		// Only touches that began this frame count, and the loop stops at the first one strictly
		// inside the rectangle, so points on an edge miss.
		if(Input.touchCount > 0)
		{
			for(int i = 0; returnValue == false && i < Input.touchCount; i++)
			{
				if(Input.touches[i].phase == TouchPhase.Began)
				{
					if(Input.touches[i].position.x > region.xMin)
					{
						if(Input.touches[i].position.x < region.xMax)
						{
							if(Input.touches[i].position.y > region.yMin)
							{
								if(Input.touches[i].position.y < region.yMax)
								{
									returnValue = true;
								}
							}				
						}
					}
				}
			}
		}	
		else if(Input.GetMouseButtonDown(0))
		{
			if(Input.mousePosition.x > region.xMin)
			{
				if(Input.mousePosition.x < region.xMax)
				{
					if(Input.mousePosition.y > region.yMin)
					{
						if(Input.mousePosition.y < region.yMax)
						{
							returnValue = true;
							Debug.Log("MousePosition:" + Input.mousePosition.ToString());
						}
					}				
				}
			}
		}
		
		return returnValue;
	}

	public bool GetLeftPressed()
	{
		return(buttonLeftPressed || ALTbuttonLeftPressed);
	}
	public bool GetRightPressed()
	{
		return(buttonRightPressed || ALTbuttonRightPressed);
	}
	
	public float GetAccelerometer()
	{
		if(Application.platform == RuntimePlatform.Android || remotedebug_android == true)
		{
			return Input.acceleration.x;
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer || remotedebug_iphone == true)
		{
			return Input.acceleration.x;
		}

		return 0.0f; 
	}
}
