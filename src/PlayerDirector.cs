using UnityEngine;

// Esta clase recibe las peticiones de accion y ejecuta la animacion
[System.Serializable]
public class PlayerDirector : MonoBehaviour{

	// Usualmente esta accion estará ligada a un modelado (Mesh) con animacion, o con entrada en mecanismo de animacion a traves del componente Animation
	public GameObject animatedObject; // Modelado que será animado
	public PlayerCursor gameCursor;	// Referencia al cursor para saber donde debe mirar
	public Action currentAction; // La accion actual
	private Action previousAction;
	private float timer;

	
public virtual void ManageAction(Action action){ // Recibe una accion y la ejecuta si procede
		// A higher priority interrupts the current action. Equal or lower priority waits until the
		// timer reaches zero.
		if(action.actionPriority>currentAction.actionPriority || timer<=0){ // La accion puede ser mas importante y suplantar a la previa, o que ya haya acabado
			// An activationDistance of zero or less skips the range check. Otherwise the cursor
			// must be over an object closer than that distance.
			if(action.activationDistance<=0 || (gameCursor.triggeredObject && Vector3.Distance(gameCursor.triggeredObject.transform.position,transform.position)<action.activationDistance)){
				if(animatedObject.GetComponent<Animation>()){
					animatedObject.GetComponent<Animation>().CrossFade(action.animationClip.name);
				}else{
					Debug.Log("ERROR: There aren't animations attached to "+animatedObject.name);
				}
				// A new sound starts only when nothing is playing, so a running clip is never cut
				// off.
				if(GetComponent<AudioSource>() && action.sound && !GetComponent<AudioSource>().isPlaying){ // Level & sounds
					GetComponent<AudioSource>().clip=action.sound;
					GetComponent<AudioSource>().Play();			
				}
				// Kept for Idle, which plays the Idle action's alternative clip when Idle follows
				// Attack.
				previousAction=currentAction;
				currentAction=action;
				timer=currentAction.actionDuration;				
				if(action.callDirectorFunction){
					// Calls the method named after the action type, such as Move or PickUp below.
					SendMessage(action.actionType.ToString(), SendMessageOptions.DontRequireReceiver);						
				}
			}
		}
	}

public virtual void Update(){ // Jugamos con los tiempos y la animacion
		if(timer>0){
			timer-=Time.deltaTime;
			// A finished non-looping clip ends the action early, so any request is accepted next.
			if(!animatedObject.GetComponent<Animation>().isPlaying){
				if(currentAction.loopAnimation){
					animatedObject.GetComponent<Animation>().CrossFade(currentAction.animationClip.name);
				}else{
					timer=0;
				}
			}
		}
	}



/* PlayerDirector Functions Actions */


public virtual void Talk(){ // Le decimos que gire
		transform.LookAt(gameCursor.transform);
	}

public virtual void Idle(){ // Si toca Idle miramos a ver si venimos de Attack, y en caso afirmativo ejecutamos la posible segunda animacion
		if(previousAction.actionType==ActionTypes.Attack && currentAction.alternativeAnimationClip){
			animatedObject.GetComponent<Animation>().CrossFade(currentAction.alternativeAnimationClip.name);	
		}			
	}

public virtual void Move(){ // Si toca Move miramos hacemos que rote hacia el Cursor y avanzamos en la dirección de la mirada
		// Skips facing the cursor when it points at the player itself.
		if(gameCursor.triggeredObject!=gameObject){
			transform.LookAt(gameCursor.transform);	
		}
		transform.Translate(Vector3.forward*Time.deltaTime*currentAction.customParameter);		
	}

public virtual void Attack(){ // Si toca Attack miramos hacemos que rote hacia el Cursor
		transform.LookAt(gameCursor.transform);
	}

public virtual void PickUp(){
		transform.LookAt(gameCursor.transform);
		// Needs the cursor to be over an object when PickUp is dispatched.
		gameCursor.triggeredObject.SendMessage("Open",SendMessageOptions.DontRequireReceiver);
		gameCursor.triggeredObject.SendMessage("GatherPickup",gameObject,SendMessageOptions.DontRequireReceiver);	
	}

public virtual void Die(){
		GetComponent<PlayerController>().enabled=false; // El personaje ha muerto, se Anula el PlayerController
	}

}
