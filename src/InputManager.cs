using UnityEngine;

/// <summary>
/// Pointer and buttons for PlayerController. Button 0 acts or sets the point-and-click target,
/// button 2 revives.
/// </summary>
[System.Serializable]
public class InputManager : MonoBehaviour{

	public ButtonControl[] buttonsControl;

/// <summary>
/// The pointer around the screen centre, each axis -1..1: the inverse of
/// PlayerController.GetScreenPosition.
/// </summary>
public virtual Vector2 GetDirection(){
		return new Vector2((Input.mousePosition.x-Screen.width/2)/(Screen.width/2), (Input.mousePosition.y-Screen.height/2)/(Screen.height/2));
	}

public virtual bool isAnyButtonPressed(){
		for(int i=0;i<buttonsControl.Length;i++){
			if(buttonsControl[i].isPressed()){
				return true;
			}
		}
		return false;
	}
}

/// <summary>
/// One button of the InputManager; Mouse0 stands for a click.
/// </summary>
[System.Serializable]
public class ButtonControl{

	public KeyCode key;

public virtual bool isPressed(){
		return Input.GetKey(key);
	}
}
