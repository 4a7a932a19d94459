using UnityEngine;

/// <summary>
/// Trigger volume that remembers the tagged collider it overlaps, ignoring Untagged and Player
/// objects.
/// </summary>
[System.Serializable]
public class PlayerCursor : MonoBehaviour{
// Controla la posicion y el giro del objeto que se mueve
	public GameObject triggeredObject;

public virtual string GetTriggeredObjectTag(){
		if(!triggeredObject)return "null";
		return triggeredObject.tag;
	}

public virtual void OnTriggerStay(Collider other){
		// Check whether we are pointing at an NPC
		if(other && other.tag!="Untagged" && other.tag!="Player")
			triggeredObject = other.gameObject;
	}

public virtual void OnTriggerExit(Collider other){
		// Any collider leaving clears the target, even if another still overlaps. OnTriggerStay
		// sets it again on the next physics step.
		triggeredObject = null;
	}

public virtual void OnDrawGizmos () {
		if(triggeredObject){ // Pintamos de rojo si hay objeto
			Gizmos.color = new Color(1,0,0,0.5f);
		}else{ // Sino de verde
			Gizmos.color = new Color(0,1,0,0.5f);
		}
		Gizmos.DrawCube(transform.position, GetComponent<Collider>().bounds.size);
	}
}
