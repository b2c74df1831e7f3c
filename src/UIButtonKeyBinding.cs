using UnityEngine;

/// <summary>
/// Attaching this script starts listening for specified key input. The UI button acts as if it was pressed when the key gets pressed. This allows buttons to seamlessly react to mouse clicks and touches as well as the keyboard input, without the need to modify the button's script in any way.
/// </summary>

[AddComponentMenu("Game/UI/Button Key Binding")]public class UIButtonKeyBinding : MonoBehaviour
{
	/// <summary>
	/// Key binding to activate the parent button.
	/// </summary>
	
	public KeyCode keyCode;
	
	/// <summary>
	/// Watch for key events and relay them to the button.
	/// </summary>
	
	void Update ()
	{
		// Keys are ignored while an input field has focus, so typing does not press buttons.
		if (!UICamera.inputHasFocus)
		{
			if (keyCode == KeyCode.None) return;
			
			// Key down acts as a press; key up releases and then clicks, the same order as a
			// touch.
			if (Input.GetKeyDown(keyCode))
			{
				// SendMessage reaches only components on this object; DontRequireReceiver avoids
				// errors when none handle it.
				SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			}

			if (Input.GetKeyUp(keyCode))
			{
				SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
