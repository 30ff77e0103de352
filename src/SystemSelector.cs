/*
 * Each frame in mouse mode, while the action button is up, raycasts from the navigation cursor
 * scaled by the screen size. A hit on an active Selector becomes the current selection, and any
 * other hit or a miss clears it. An inactive Selector leaves the selection unchanged.
 * inhibitInterface clears the selection last.
 */
using UnityEngine;

[System.Serializable]
public class SystemSelector : MonoBehaviour
{
	public EditableTextMesh editTextMesh;
	public CursorManager cursorManager;
	
	public virtual void Update()
	{
		if(!InputManager.IsActionButtonDown() && !CursorManager.keyboardControls && !CursorManager.joypadControls)
		{
			RaycastHit hit = new RaycastHit();
			Vector2 screenPoint = new Vector2(cursorManager.navigationMouse.transform.position.x * Screen.width, cursorManager.navigationMouse.transform.position.y * Screen.height);
			
			if (Physics.Raycast (Camera.main.ScreenPointToRay (screenPoint), out hit))
			{
				if(hit.collider.gameObject.GetComponent(typeof(Selector)))
				{
					if(((Selector)hit.collider.gameObject.GetComponent(typeof(Selector))).selectorActive)
						CursorManager.currentSelection = (Selector)hit.collider.gameObject.GetComponent(typeof(Selector));
				}
				else CursorManager.currentSelection = null;
			}
			else CursorManager.currentSelection = null;
		}
		
		if(editTextMesh.inhibitInterface)
			CursorManager.currentSelection = null;
	}
}
