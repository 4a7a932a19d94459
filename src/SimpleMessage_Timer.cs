using UnityEngine;

/// <summary>
/// Shows a phrase timeDelay seconds after start. Unless showOnce is set, it repeats every timeDelay
/// seconds.
/// </summary>
[System.Serializable]
public class SimpleMessage_Timer : MonoBehaviour {

	public SimpleMessage_Manager messageManager;
	public int phraseID;
	public float timeDelay;
	public bool showOnce=true;
	private float timeToShow;
	
public virtual void  Start (){ // Se crea una temporizacion de mensaje al iniciar
		timeToShow=Time.time+timeDelay;
	}
	
public virtual void  Update () { // Actualizamos el objeto
		if(timeToShow<=Time.time){ // Si el tiempo de mostrado se acabo mostramos la frase
			messageManager.ShowPhrase(phraseID);
			if(showOnce){ // Si solo se tiene que mostrar una vez desactivamos el controlador
				enabled=false;
			}else{ // Sino actualizamos el tiempo de mostrado
				// The next showing counts from the current frame time.
				timeToShow=Time.time+timeDelay;
			}

		}
	}
	


}
