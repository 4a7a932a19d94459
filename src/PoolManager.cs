using UnityEngine;

/// <summary>
/// Pool of ready objects: its direct children, inactive while free.
/// </summary>
[System.Serializable]
public class PoolManager : MonoBehaviour{

/// <summary>
/// Activates and returns the first free child of that name; null when none is free.
/// </summary>
public virtual GameObject GetObjectByName(string objectName){
		foreach(Transform child in transform){
			if(child.gameObject.name==objectName && !child.gameObject.activeSelf){
				child.gameObject.SetActive(true);
				return child.gameObject;
			}
		}
		return null;
	}
}
