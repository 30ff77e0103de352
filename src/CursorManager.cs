/*
 * Drives a drawn cursor and a selection highlight. Mouse movement moves a GUITexture cursor in
 * viewport space. Horizontal movement input steps through the selectors array and hides that
 * cursor. The last input kind (keyboard, joypad or mouse) is kept in static flags and picks which
 * texture set draws the highlight over the selected object. currentSelection is static, so other
 * components can set it directly.
 */
using UnityEngine;

public class CursorManager : MonoBehaviour
{
	public int currentSelectionIndex = 0;
	static public Selector currentSelection;
	public GUITexture selectionTexture;
	
	public Texture2D[] textureTypes;
	public Texture2D[] joypadTextureTypes;
	public Texture2D[] mouseTypes;

	public Selector[] selectors;
	
	static public bool keyboardControls;
	static public bool joypadControls;
	
	/// <summary>
	/// Repeat timer for stepping the selection; 0 means the next move acts at once.
	/// </summary>
	public float t = 0;
	public GUITexture navigationMouse;
	
	public bool cursorLocked = true;
	
	public virtual void Start()
	{
		// Hides and locks the system cursor; the drawn cursor replaces it.
		Screen.showCursor = false;
		Screen.lockCursor = true;
		
		GameObject mouseCursor = new GameObject("MouseCursor");
		mouseCursor.AddComponent(typeof(GUITexture));
		
		navigationMouse = mouseCursor.guiTexture;
		// With zero x and y scale the texture draws at its pixel inset: 32×32 pixels, offset 4
		// left and 36 down from its position.
		navigationMouse.pixelInset = new Rect(-4, -36, 32f, 32f);
		navigationMouse.texture = mouseTypes[0];
		navigationMouse.transform.localScale = new Vector3(0, 0, 1);
		
		Vector3 mousePosition = navigationMouse.transform.position;
		// Starts at the centre of the viewport.
		mousePosition.x = 0.5f;
		mousePosition.y = 0.5f;
		navigationMouse.transform.position = mousePosition;
	}

	// Update is called once per frame
	public virtual void Update ()
	{
		// A left click relocks the cursor if it has become unlocked or visible.
		if (Input.GetMouseButton (0)) {
			if(!Screen.lockCursor)
				LockCursor();
				
			if(!Screen.showCursor)
				LockCursor();		
		}
				
		if(!Screen.fullScreen && Input.GetKeyDown ("escape"))
		{
			UnlockCursor();
		}
		
			if(!Input.GetMouseButton(0) && !Input.GetMouseButton(1))
			{
				// The position moves by axis times sensitivity in viewport units and is clamped to
				// 0–1. For example, at 0.015 an axis value of 10 moves it 0.15.
				var sensitivity = PlayerPrefs.GetFloat("MouseSensitivity", 0.015f);
				var tempColor = navigationMouse.color;
				tempColor.a = 1f;
				navigationMouse.color = tempColor;
				
				Vector3 mousePosition = navigationMouse.transform.position;
				
				mousePosition.x += Input.GetAxis("MouseX") * sensitivity;
				if(mousePosition.x < 0)
					mousePosition.x = 0;
				
				if(mousePosition.x > 1)
					mousePosition.x = 1;
				
				mousePosition.y += Input.GetAxis("MouseY") * sensitivity;		
				if(mousePosition.y < 0)
					mousePosition.y = 0;
				
				if(mousePosition.y > 1)
					mousePosition.y = 1;
				
				navigationMouse.transform.position = mousePosition;
			}
			else if(Input.GetMouseButton(0) && !Input.GetMouseButton(1))
			{
				
				var tempColor = navigationMouse.color;
				tempColor.a = 0.2f;
				navigationMouse.color = tempColor;
			}
			else if(Input.GetMouseButton(1))
			{
				var tempColor = navigationMouse.color;
				tempColor.a = 0;
				navigationMouse.color = tempColor;
			}
				
		// While movement is held, the first frame steps at once (t drops below 0), then every 0.3
		// seconds after; releasing resets t.
		if(InputManager.GetMovementX() != 0)
		{
            // Joypad movement marks joypad controls; any other movement counts as keyboard.
            if (InputManager.GetMovementXJoypad() != 0)
			{
				joypadControls = true;
				keyboardControls = false;
			}
			else
			{
				keyboardControls = true;	
				joypadControls = false;
			}
				
			navigationMouse.active = false;
			
			t -= Time.deltaTime;
			if(t < 0)
			{
				ChangeSelection();
				t = 0.3f;
			}
		}
		else
		{
			t = 0;
		}
	
		// Mouse movement clears both flags and shows the drawn cursor again.
		if(InputManager.IsMouseMoved())
		{
			keyboardControls = false;
			joypadControls = false;
			
			navigationMouse.active = true;
		}
			
		if(currentSelection)
		{						
			// The texture arrays are indexed by selector type, so each needs an entry for every
			// type value in use.
			navigationMouse.texture = mouseTypes[(int)currentSelection.selectorType];
			
			if(keyboardControls)
				selectionTexture.texture = textureTypes[(int)currentSelection.selectorType];
			else if(joypadControls)
				selectionTexture.texture = joypadTextureTypes[(int)currentSelection.selectorType];
			else
				selectionTexture.texture = textureTypes[0];
		
			Vector3 selectionPosition = selectionTexture.transform.position;
			// Screen pixels of the collider centre divided by screen size give viewport
			// coordinates; for example, (960, 540) on 1920×1080 becomes (0.5, 0.5).
			selectionPosition.x = Camera.main.WorldToScreenPoint(currentSelection.collider.bounds.center).x / Screen.width;
			selectionPosition.y = Camera.main.WorldToScreenPoint(currentSelection.collider.bounds.center).y / Screen.height;
			selectionTexture.transform.position = selectionPosition;
		}
		else
		{
			navigationMouse.texture = mouseTypes[6];
			selectionTexture.texture = null;
		}
	}
	
	public virtual void LockCursor()
	{
		Screen.lockCursor = true;
	}
		
	
	public virtual void UnlockCursor()
	{
		Screen.lockCursor = false;
	}
	
	public virtual void ChangeSelection()
	{	
		// Steps one place in the movement direction and wraps. With three selectors, index 2
		// moving right goes to 0, and index 0 moving left goes to 2.
		currentSelectionIndex = (int)(currentSelectionIndex + Mathf.Sign(InputManager.GetMovementX()));			
		
		if(currentSelectionIndex > selectors.Length - 1)
			currentSelectionIndex = 0;	
		if(currentSelectionIndex < 0)	
			currentSelectionIndex = selectors.Length - 1;
			
		// Skips inactive selectors; after a full round with none active the selection is left as it is.
		int skipped = 0;
		while(selectors[currentSelectionIndex].selectorActive == false)
		{
			if(++skipped >= selectors.Length)
				return;
			currentSelectionIndex = (int)(currentSelectionIndex + Mathf.Sign(InputManager.GetMovementX()));			
			
			if(currentSelectionIndex > selectors.Length - 1)
				currentSelectionIndex = 0;	
			if(currentSelectionIndex < 0)	
				currentSelectionIndex = selectors.Length - 1;
		}
		
		currentSelection = selectors[currentSelectionIndex];
	}
}
