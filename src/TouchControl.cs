using UnityEngine;



public enum EnemySide{
	Left=1,
	Center=2,
	Right=3
}

public enum PlayerState{
	MoveToSide=1,
	MoveToOther=2,
	SideWithOther=3,
	MoveToMiddle=4
}

/// <summary>
/// Touch Control
/// this class is used to control the player move
/// </summary>
public class TouchControl : MonoBehaviour
{

	/// <summary>
	/// The speed control takes the speed status.
	/// </summary>
	public SpeedControl speed;
	
	float screenWidth;

	
	Touch touchLeft;

	int touchLeftId;

	Touch touchRight;

	int touchRightId;




	float screenMiddle;
	
	Vector3 lefttargePostion;
	
	Vector3 righttargePostion;
	
	public bool IsUseMouse = false;

	bool IsRun=false;
	
	public GameObject Player;//player object

	float moveSpeed=0;
	


	public GameObject Left;//left half of the ship
	
	public GameObject Right;//right half of the ship

	float righSpeed;
	float leftSpeed;

	PlayerState LeftState;
	PlayerState RightState;

	public Transform SideLeftTarge;
	public Transform SideRightTarge;
	public Transform PlayerLeftTarge;
	public Transform PlayerRightTarge;
	public Transform MiddleLeftTarge;
	public Transform MiddleRightTarge;





	// Use this for initialization
	void Start ()
	{

		// The width is read once at Start, so the split point does not follow later resolution
		// changes.
		screenWidth = Screen.width;




		screenMiddle = screenWidth / 2f;

		// Pausing clears IsRun, which stops all movement in Update until unpaused.
		GameDelegetControl.gamePause+=Pause;
	}   
	void  Pause (bool IsPause) {
		IsRun=!IsPause;
	}
	
	
	public void Init(){
		
		
		
		Right.SetActive(true);
		
		Right.transform.localScale = Vector3.one;
		
		Left.SetActive(true);
		Left.transform.localScale = Vector3.one;
		
		Right.transform.position = MiddleRightTarge.position;
		Left.transform.position = MiddleLeftTarge.position;
		
		// Any id at or below -1 means that half has no finger. Values above -1 mean that half is
		// held.
		touchLeftId = -1;
		touchRightId = -1;


		LeftState = PlayerState.SideWithOther;
		RightState = PlayerState.SideWithOther;
		
		// On Android and iPhone, touch input is always used, whatever was set in the inspector.
		if (Application.platform == RuntimePlatform.Android
		    || Application.platform == RuntimePlatform.IPhonePlayer) {
			IsUseMouse = false;
		}
		
	}
	
	
	
	public void Play(){
		IsRun = true;

		moveSpeed = speed.PlayerMoveSpeed;

	}
	
	
	
	// Update is called once per frame
	void Update ()
	{

		
		if (IsRun) {
			//if use mouse,it is valid
			if (IsUseMouse) {
				//if mouse left button is down,set the left id to mouse left button, 
				//and the ID not to default.
				if (Input.GetMouseButtonDown (0) && touchLeft.fingerId>-1) {
					touchLeftId = 1001;
				}
				//if mouse right button is down,set the right id to mouse right button, 
				//and the ID not to default.
				if (Input.GetMouseButtonDown (1)&&touchRight.fingerId>-1) {
					touchRightId = 1002;
				}
				//if mouse left button is up,set the left id to system default
				if (Input.GetMouseButtonUp (0)) {
					touchLeftId = -100;
					
				}
				//if mouse right button is up,set the right id to system default
				if (Input.GetMouseButtonUp (1)) {
					touchRightId = -100;
				}
				
				
			}
			
			if (Input.touchCount > 0) {
				for (int i = 0; i<Input.touchCount; i++) {
					TouchDown (Input.GetTouch (i));
					
				}
				// Moves are handled only for a single finger. Dragging it across the middle
				// switches which half is held and releases the other.
				if (Input.touchCount == 1) {
					for (int i = 0; i<Input.touchCount; i++) {
						TouchMove (Input.GetTouch (i));
						
			
					}
				}
				
				// TouchUp runs last, so a touch that begins and ends in the same frame leaves its
				// side released.
				for (int i = 0; i<Input.touchCount; i++) {
					TouchUp (Input.GetTouch (i));
					
					
				}
			}
			
			// With no finger, both halves go to the middle. With one side held, that half goes to
			// its side and the other half goes to the player. With both held, both halves go to
			// their sides.
			if (touchLeftId <= -1 && touchRightId <= -1)//All finger leaves 
			{
				lefttargePostion = MiddleLeftTarge.position;
				righttargePostion = MiddleRightTarge.position;
			} else if (touchRightId <= -1)//Left finger down,and relate left sprite
			{
				lefttargePostion = SideLeftTarge.position;
				righttargePostion = PlayerRightTarge.position;
			} else if (touchLeftId <= -1)//Right finger down, and relate right sprite
			{
				lefttargePostion = PlayerLeftTarge.position;
				righttargePostion = SideRightTarge.position;
			} else//All finger down
			{
				lefttargePostion = SideLeftTarge.position;
				righttargePostion = SideRightTarge.position;
			}

			//Right


			if (Mathf.Abs(righttargePostion.x - SideRightTarge.position.x) == 0) {
				RightState = PlayerState.MoveToSide;
			} else if (Mathf.Abs(righttargePostion.x - MiddleRightTarge.position.x) < 0.01) {

				if(Mathf.Abs(Right.transform.position.x - MiddleRightTarge.position.x) > 0.1f)
				{
					RightState = PlayerState.MoveToMiddle;
				}
				else if (Mathf.Abs(Right.transform.position.x - MiddleRightTarge.position.x) <0.1)
				{
					RightState = PlayerState.SideWithOther;
				}
			} else if (Mathf.Abs(righttargePostion.x - PlayerRightTarge.position.x) < 0.01f) {
				// Inside 0.8 of the player target the state is left unchanged. MoveToOther applies
				// only while the half is farther away than that.
				if (Mathf.Abs(Right.transform.position.x - PlayerRightTarge.position.x) > 0.8f)
				{
					RightState = PlayerState.MoveToOther;
				}
				
			}else if (Mathf.Abs( Right.transform.position.x-PlayerRightTarge.position.x)<0.1f)
			{
				RightState = PlayerState.SideWithOther;
			}

			//Left
			if (Mathf.Abs(lefttargePostion.x - SideLeftTarge.position.x) == 0) {
				LeftState = PlayerState.MoveToSide;
			} else if (Mathf.Abs(lefttargePostion.x - MiddleLeftTarge.position.x) < 0.01f) {
				if(Mathf.Abs(Left.transform.position.x - MiddleLeftTarge.position.x)>0.1f)
				{
					LeftState = PlayerState.MoveToMiddle;
					
				}
				else if(Mathf.Abs(Left.transform.position.x - MiddleLeftTarge.position.x) <0.1)
				{
					LeftState = PlayerState.SideWithOther;
				}
				
			} else if (Mathf.Abs(lefttargePostion.x - PlayerLeftTarge.position.x) < 0.01f) {
				if (Mathf.Abs(Left.transform.position.x - PlayerLeftTarge.position.x) > 0.8f)
				{
					LeftState = PlayerState.MoveToOther;
				}

			}else if (Mathf.Abs( Left.transform.position.x-PlayerLeftTarge.position.x)<0.1f)
			{
				LeftState = PlayerState.SideWithOther;
			}




			// Only a half in SideWithOther gets the fast speed of 80. When both halves are in it,
			// both fall back to moveSpeed below.
			if (LeftState == PlayerState.SideWithOther) {
				
				leftSpeed=80;
					
			} else {
				leftSpeed=moveSpeed;
			}
			
			if (RightState == PlayerState.SideWithOther) {
				
				righSpeed=80;
				
			} else {
				righSpeed=moveSpeed;
			}
			
			
			//speed if all Sidewithother,so speed is same
			if (righSpeed == 80 && leftSpeed == 80) {
				righSpeed = moveSpeed;
				leftSpeed = moveSpeed;
			}


			// Lerp's factor is clamped to 1. At speed 80 and 60 fps it is 1.33, so the half lands
			// on its target in one frame.
			Right.transform.position = Vector3.Lerp (Right.transform.position, righttargePostion, Time.deltaTime * righSpeed);
			Left.transform.position = Vector3.Lerp (Left.transform.position, lefttargePostion, Time.deltaTime * leftSpeed);
		}
	}
	
	/// <summary>
	/// Touch the move.
	/// </summary>
	/// <param name="touch">Touch.</param>
	void TouchMove (Touch touch)
	{



		if (touch.phase == TouchPhase.Moved) {
			if (touch.position.x >= screenMiddle) {
				touchRightId = 100;
				touchLeftId = -100;
			} else {
				touchLeftId = 100;
				touchRightId = -100;
			}
		}
	}
	/// <summary>
	/// Touch the up.
	/// </summary>
	/// <param name="touch">Touch.</param>
	void TouchUp (Touch touch)
	{


		if (touch.phase == TouchPhase.Ended) {
			if (touch.position.x >= screenMiddle) {
				
				touchRightId = -100;
			} else {
				
				touchLeftId = -100;
			}
			
		}
	}

	/// <summary>
	/// Touch the down.
	/// </summary>
	/// <param name="touch">Touch.</param>
	void TouchDown (Touch touch)
	{
		if (touch.phase == TouchPhase.Began) {
			// A touch exactly on screenMiddle counts as the right half.
			if (touch.position.x < screenMiddle)
			{
				if(touchLeft.fingerId>-1)
				{
					touchLeft = touch;
					touchLeftId = 1001;
				}

			}
			else if (touch.position.x >= screenMiddle&&touchRight.fingerId>-1)
			{
				touchRight = touch;
				touchRightId = 1002;
			}
		}
	}
}
