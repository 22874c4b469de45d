using UnityEngine;

/// <summary>
/// Static input state. Side is "Left", "Right" or empty, and the last detection call wins.
/// </summary>
public class InputHelper
{
    /// <summary>
    /// Both values are computed once, on first use of the class, with integer division: a 1080x1920
    /// screen gives width 270 and height 960. The boxes do not follow later resolution changes.
    /// </summary>
    static float height = Screen.height / 2;
    static float width = Screen.width / 4;
    /// <summary>
    /// Touch positions start at the bottom left, so the boxes are the outer quarters of the bottom
    /// half.
    /// </summary>
    static Rect leftBox = new Rect(0, 0, width, height);
    static Rect rightBox = new Rect(Screen.width - width, 0, width, height);
    static string side = string.Empty;
    static bool inputEnabled = true;

    public static bool InputLeftEnabled = true;
    public static bool InputRightEnabled = true;

    public static void TouchDetection()
    {
       
        // With input enabled and no touches, side keeps its previous value.
        if(inputEnabled)
        {
            //Loop through and test each touch
            foreach(Touch touch in Input.touches)
            {
                //if the touch begins...
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
                {
                    //Test to see if it's in the left box
                    if (leftBox.Contains(touch.position) && InputLeftEnabled)
                    {
                        side = "Left";
                    }
                    //Othwerwise test to see if it's in the right box
                    else if (rightBox.Contains(touch.position) && InputRightEnabled)
                    {
                        side = "Right";
                    }
                        //Otherwise this touch isn't within our screen areas, so do nothing.
                    else
                    {
                        side = string.Empty;
                    }
                }
                //If this touch ends, use it to end the movement.
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    //Stop moving
                    side = string.Empty;
                }
            }
        }
        else
        {
            side = string.Empty;
        }
    }

	public static void KeyDetection()
	{
        // When input is disabled this leaves side as it is, unlike TouchDetection.
        if(inputEnabled)
        {        
            // Cleared on every call, so a side is held only while its key is down. Left wins if
            // both are pressed.
            side = string.Empty;
    
            if (Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.LeftArrow))
            {
                side = "Left";
            }

            else if (Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.RightArrow))
            {
                side = "Right";
            }
        }
	}
	
    public static string Side
    {
        get { return side; }
    }

    public static bool InputEnabled
    {
        get{ return inputEnabled; }
        set{ inputEnabled = value; }
    }
}
