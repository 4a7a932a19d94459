using UnityEngine;

/// <summary>
/// Zone that shows a phrase when a collider with triggerObjectTag enters. An empty tag accepts any
/// collider.
/// </summary>
[System.Serializable]
public class SimpleMessage_Trigger : MonoBehaviour {

	public SimpleMessage_Manager messageManager;
	public int phraseID;
	public string triggerObjectTag="Player";
	public bool showOnce=true;

	
public virtual void OnTriggerEnter (Collider other){ // Funcion llamada cuando se entra en el controlador
		if(other.tag==triggerObjectTag || triggerObjectTag==string.Empty){ // Si no hay un objeto de activacion, o si es el que esta asignado
			messageManager.ShowPhrase(phraseID); // Se muestra la frase
			if(showOnce){ // Si solo se tiene que mostrar una vez destruimos el controlador
				// Destroys the whole zone object, not only this component.
				Destroy(gameObject);
			}
		}
	}
	
public virtual void OnDrawGizmos () {
		Gizmos.color = new Color(0,1,0,0.5f);
		// Needs a Collider on this object, even in the editor.
		Gizmos.DrawCube(transform.position, GetComponent<Collider>().bounds.size);
	}
	


}
