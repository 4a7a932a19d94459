using UnityEngine;

/// <summary>
/// A window of text elements, drawn while the component is enabled.
/// </summary>
[System.Serializable]
public class MenuWindow : MonoBehaviour{

	public MenuElement[] Elements;

public virtual void OnGUI(){
		for(int i=0;i<Elements.Length;i++){
			GUI.Label(Elements[i].rect, Elements[i].caption);
		}
	}
}

/// <summary>
/// One text element of a MenuWindow, such as the line SimpleMessage_Manager writes.
/// </summary>
[System.Serializable]
public class MenuElement{

	public string caption;
	public Rect rect;
}
