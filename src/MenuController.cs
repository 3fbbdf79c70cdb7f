/*
 * Moves a highlight through the buttons list with the arrow keys while the SlideState singleton is
 * open. The X key or joystick button 0 invokes the highlighted button's method by name. pointer is
 * the highlighted index, with -1 meaning none. pointerUp and pointerDown step with wraparound,
 * skipping buttons whose GameObject is inactive or that are already ACTIVE, and
 * deselectMultipleSelections keeps pointer as the only ACTIVE button.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuController : MonoBehaviour
{
	public List<UIButton> buttons = new List<UIButton>();
	public int pointer = -1;
	public int InitButtonIndex;
	public int OnLeftButtonIndex;
	public int OnRightButtonIndex;
	private bool stillPressed;
	private float time = 0.5f;
	/// <summary>
	/// Static, so it is shared by every MenuController. Once one controller fires on a press, all
	/// of them ignore the key until it is released.
	/// </summary>
	public static bool XPressed = false;
	/// <summary>
	/// Works as a key-repeat timer. On the first press, time goes to 0, and the value reads true
	/// until time reaches 0.65, so the held key repeats after 0.65 s. Each repeat sets time to 0.5,
	/// giving a further repeat every 0.15 s. Releasing a key resets time to 0.5 and clears
	/// stillPressed, so the next press counts as a first press.
	/// </summary>
	private bool justPressed
	{
		get
		{
			return (stillPressed && (time < 0.65f)) || time < 0.5f;
		}
		set
		{
			if(value)
			{
				if(!stillPressed)
				{
					time = 0.0f;
				}
				else
				{
					time = 0.5f;
				}

				stillPressed = true;
			}
			else
			{
				time = 0.5f;
				stillPressed = false;
			}
		}
	}
	
	void Start()
	{
		if(SingletonMonoBehaviour<SlideState>.Instance.IsOpen())
		{
			pointer = InitButtonIndex;
			buttons[pointer].SetState((int)UIButton.CONTROL_STATE.ACTIVE);
		}
	}
	
	void Update ()
	{
		if(SingletonMonoBehaviour<SlideState>.Instance.JustOpened())
		{
			pointer = InitButtonIndex;
			buttons[pointer].SetState((int)UIButton.CONTROL_STATE.ACTIVE);
		}
		else if(SingletonMonoBehaviour<SlideState>.Instance.JustClosed() && pointer >= 0)
		{
			buttons[pointer].SetState((int)UIButton.CONTROL_STATE.NORMAL);
		}
		
		if(SingletonMonoBehaviour<SlideState>.Instance.IsOpen())
		{
			// Left and Right jump to fixed indices, and a negative index disables that direction.
			// If the target's GameObject is inactive, the highlight moves forward to the next
			// usable button.
			if(Input.GetKey(KeyCode.LeftArrow) && !justPressed && OnLeftButtonIndex >= 0)
			{
				justPressed = true;
				buttons[pointer].SetState((int)UIButton.CONTROL_STATE.NORMAL);
				pointer = OnLeftButtonIndex;
				if(!buttons[pointer].gameObject.active)
				{
					pointerUp();
				}	

				deselectMultipleSelections();
			}
			else if(Input.GetKey(KeyCode.RightArrow) && !justPressed && OnRightButtonIndex >= 0)
			{
				justPressed = true;
				buttons[pointer].SetState((int)UIButton.CONTROL_STATE.NORMAL);
				pointer = OnRightButtonIndex;
				if(!buttons[pointer].gameObject.active)
				{
					pointerUp();
				}	

				deselectMultipleSelections();
			}
			else if(Input.GetKey(KeyCode.DownArrow) && !justPressed)
			{
				// Down moves to the next index in the list and Up to the previous one. The current
				// button is set to NORMAL first so the ACTIVE check in the stepping methods
				// doesn't skip the button being left.
				justPressed = true;
				buttons[pointer].SetState((int)UIButton.CONTROL_STATE.NORMAL);
				pointerUp();
			}
			else if(Input.GetKey(KeyCode.UpArrow) && !justPressed)
			{
				justPressed = true;
				buttons[pointer].SetState((int)UIButton.CONTROL_STATE.NORMAL);
				pointerDown();
			}
			
			if(Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow))
			{
				justPressed = false;
			}
			
			// Reapplied every frame so the highlighted button stays ACTIVE after any state change
			// made elsewhere.
			if(pointer >= 0 && SingletonMonoBehaviour<SlideState>.Instance.IsOpen())
			{
				buttons[pointer].SetState((int)UIButton.CONTROL_STATE.ACTIVE);
			}
			else if(pointer < 0 && SingletonMonoBehaviour<SlideState>.Instance.IsOpen())
			{
				pointer = InitButtonIndex;
			}

			// Only counts while the repeat lockout is on; outside it, time stays where the setter
			// left it.
			if(justPressed)
			{
				time += Time.deltaTime;
			}

			if(!XPressed && (Input.GetKeyDown("joystick button 0") || Input.GetKeyDown(KeyCode.X)))
			{
				XPressed = true;
				// MonoBehaviour.Invoke with a delay of 0 calls the named method on the button's
				// target script.
				buttons[pointer].scriptWithMethodToInvoke.Invoke(buttons[pointer].methodToInvoke,0);			
			}
			else
			{
				if(Input.GetKeyUp("joystick button 0") || Input.GetKeyUp(KeyCode.X))
				{
					XPressed = false;
				}
			}
		}
	}

	private void pointerUp ()
	{
		pointer++;
		pointer %= buttons.Count;
		// Steps recursively until it reaches a button that is active and not already ACTIVE.
		if(!buttons[pointer].gameObject.active)
		{
			pointerUp();
		}
		
		if(buttons[pointer].controlState == UIButton.CONTROL_STATE.ACTIVE)
		{
			pointerUp();
		}

		deselectMultipleSelections();
	}
	
	private void pointerDown ()
	{
		// Adding Count - 1 before the modulo steps back by one without a negative index. With
		// Count 4, pointer 0 becomes 3.
		pointer +=  (buttons.Count-1);
		pointer %= buttons.Count;
		if(!buttons[pointer].gameObject.active)
		{
			pointerDown();
		}

		if(buttons[pointer].controlState == UIButton.CONTROL_STATE.ACTIVE)
		{
			pointerDown();
		}	

		deselectMultipleSelections();
	}

	/// <summary>
	/// Sets every ACTIVE button other than pointer back to NORMAL.
	/// </summary>
	private void deselectMultipleSelections ()
	{
		for (int i = 0; i < buttons.Count; ++i) 
		{
			if(buttons[i].controlState == UIButton.CONTROL_STATE.ACTIVE && pointer != i)
			{
				buttons[i].SetState((int)UIButton.CONTROL_STATE.NORMAL);
			}
		}
	}
}
