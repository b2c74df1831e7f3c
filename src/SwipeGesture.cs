/*
 * Detects a two-finger swipe to the right and reports it by SendMessage to target. It sends
 * onValidate when two fingers have each moved more than swipeLength pixels right within the time
 * limits. It sends onCancel when a touch ends without completing a swipe or a completed swipe
 * expires. Each fingerId from 0 to 4 owns a TouchInfo whose touchPosition is a reference point,
 * not the live position. Drifting vertically past swipeVariance moves that reference to the
 * current position, which restarts the horizontal measurement. Either outcome disables the
 * component, so only the first result is sent until something enables it again.
 */
using UnityEngine;

/// <summary>
/// Simple class that stores touch information for every different touch
/// </summary>
public class TouchInfo
{
	public Vector2	touchPosition;
	public bool		swipeComplete;
	public float	timeSwipeExpiration;
	public float	timeSwipeStarted;
}

public class SwipeGesture : MonoBehaviour {
	
	public int swipeLength;				// The length of pixels to swipe either horizontal or vertical
	public int swipeVariance;			// The allowed variance in pixels for the perpendicular direction of the swipe
	public float timeToSwipe;
	public float maxTimeBetweenIndividualSwipe;
	
	// TouchInfo will store data for EACH touch that occurs, while the gesture component is active
	private TouchInfo[]	touchInfoArray;
	public GameObject target;
	public string onValidate;
	public string onCancel;
	
	void Start()
	{
		// Create a new TouchInfo array for up to 5 touches (fingers)
		touchInfoArray = new TouchInfo[5];
	}
	
	
	// Update is called once per frame
	void Update ()
	{		
		// If we have any touch(es)
		if(Input.touchCount > 0 && Input.touchCount < 6)		// Make sure we exclude more than 5 touches that would crash our TouchInfo array
		{
			// Go through each touch -- to detect each finger and their swipe
			foreach(Touch touch in Input.touches)
			{
				// If this touch has no TouchInfo yet, lets create one
				if(touchInfoArray[touch.fingerId] == null)
					touchInfoArray[touch.fingerId] = new TouchInfo();
				
				// Assuming this finger/touch has not already completed a swipe, lets track
				if(touchInfoArray[touch.fingerId].swipeComplete == false)
				{
					// Save the initial touch start position to give us a comparison for our current touch position
					if(touch.phase == TouchPhase.Began)
					{
						// The start time is set only on Began and is not moved by vertical drift,
						// so timeToSwipe spans the whole touch.
						touchInfoArray[touch.fingerId].touchPosition = touch.position;
						touchInfoArray[touch.fingerId].timeSwipeStarted = Time.time;
					}
					
					// Determine if we have the right Tilt and assign finger 
					if(touch.position.y > touchInfoArray[touch.fingerId].touchPosition.y + swipeVariance)
						touchInfoArray[touch.fingerId].touchPosition = touch.position;
					// Example: with swipeVariance 20 and a reference y of 100, a touch at y = 125
					// moves the whole reference, x included, to the current position.
					if(touch.position.y < touchInfoArray[touch.fingerId].touchPosition.y - swipeVariance)
						touchInfoArray[touch.fingerId].touchPosition = touch.position;
					
					// Determine if we have a swipe
					if(touch.position.x > touchInfoArray[touch.fingerId].touchPosition.x + swipeLength)
						TouchSwipe(touch);	
					
					// If the touch has completed, but did not pass our swipe gauntlet -- cancel the gesture
					if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						// Any finger lifting before its swipe completes cancels the whole gesture,
						// even if another finger has already swiped.
						SendCancel();
					}
				}
			}
		}
		
		// Go through each touch, to determine if its complete and if its expired -- in which case we reset back to default
		foreach(TouchInfo info in touchInfoArray)
		{
			// A completed swipe still waiting for a partner past its expiration is cleared and the
			// gesture cancelled.
			if(info != null && info.swipeComplete == true && Time.time > info.timeSwipeExpiration)
			{
				// Reset the touchInfo (class that handles touches since they are all multi-touch or can be)
				info.swipeComplete = false;
				
				// Cancel the swipe
				SendCancel();
			}
		}
	}
	
	
	// Determines how many active swipe gestures there are (not expired)
	int NumberOfActiveSwipes()
	{
		int numSwipes = 0;
		
		// Loop through the Touch Info to count the number of active gestures
		foreach(TouchInfo info in touchInfoArray)
		{
			// A swipe counts only while Time.time is strictly before its expiration.
			if(info != null && info.swipeComplete == true && Time.time < info.timeSwipeExpiration)
			{
				numSwipes += 1;
			}
		}
		
		return numSwipes;
	}
	
	
	void SendValidation()
	{
		if (!this.enabled)
			return;
		
		// The component is disabled before the message is sent, so at most one of onValidate or
		// onCancel is delivered and Update stops running.
		this.enabled = false;
		
		if (target != null && onValidate != null)
			target.SendMessage(onValidate);
	}
	
	
	void SendCancel()
	{
		if (!this.enabled)
			return;
		
		this.enabled = false;
		
		if (target != null && onCancel != null)
			target.SendMessage(onCancel);
	}
	
	
	///
	/// Track a single touch as a swipe if it matches the length
	/// 
	void TouchSwipe(Touch touch)
	{		
		// Register swipe in time
		if (this.timeToSwipe == 0 ||
			(this.timeToSwipe > 0 && Time.time - touchInfoArray[touch.fingerId].timeSwipeStarted <= this.timeToSwipe))
		{
			// Set the swipe to complete.
			touchInfoArray[touch.fingerId].swipeComplete = true;
			
			// Set an expiration time for the swipe
			touchInfoArray[touch.fingerId].timeSwipeExpiration = Time.time + maxTimeBetweenIndividualSwipe;
		
			// Lets track the number of active swipes we have (in case we are performing a 3 finger or 2 finger gesture)
			// Determine the number of swipes that are currently active (and not expired)
			int numActiveSwipes = NumberOfActiveSwipes();
		
			// Test if we performed enough swipes for the gesture
			if(numActiveSwipes >= 2)
			{
				SendValidation();
			}
			
		}
	}
}
