using UnityEngine;

/// <summary>
/// Shows one phrase in a MenuWindow text element for showingTime seconds, then hides it.
/// </summary>
[System.Serializable]
public class SimpleMessage_Manager : MonoBehaviour {

	public MenuWindow window;
	public int textElementID;
	public float showingTime=1;
	public string[] phrases;
	public AudioClip interactionSound;
	
	/// <summary>
	/// Starts at 0, so ShowLastPhrase before any ShowPhrase shows the first phrase.
	/// </summary>
	private int lastPhrase;
	private float hideAtTime;
	
public virtual void  Start (){
		if(!window){
			window=gameObject.GetComponent<MenuWindow>();
		}
	}
	
public virtual void  Update () {
		if(window.enabled && hideAtTime < Time.time){ // Si el tiempo de mostrado se acabo y esta activado, ocultamos el mensaje
			window.enabled=false;
		}
	}
	
public virtual void  ShowLastPhrase (){
		if(GetComponent<AudioSource>()){
			GetComponent<AudioSource>().PlayOneShot(interactionSound);
		}
		ShowPhrase(lastPhrase);	
	}
	
public virtual void ShowPhrase (int phraseID){
		if(phrases.Length>phraseID){ // Siempre que exista la frase entre las disponibles se muestra mensaje, sino se sale de la funcion
			if(GetComponent<AudioSource>()){
				GetComponent<AudioSource>().PlayOneShot(interactionSound);
			}		
			window.Elements[textElementID].caption=phrases[phraseID];	
			window.enabled=true;
			// Each new phrase restarts the hide time; Update hides the window once Time.time
			// passes it.
			hideAtTime=Time.time+showingTime;
			lastPhrase=phraseID;		
		}
	}
	
	
public virtual void ShowCustomPhrase(string phrase){
		if(GetComponent<AudioSource>()){
			GetComponent<AudioSource>().PlayOneShot(interactionSound);
		}
		window.Elements[textElementID].caption=phrase;	
		window.enabled=true;
		hideAtTime=Time.time+showingTime;
	}
	


}
