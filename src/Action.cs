using UnityEngine;

/// <summary>
/// Data for one player action. PlayerController finds it by actionType or by triggeredObjectTag.
/// </summary>
[System.Serializable]
public class Action{

	public string Caption; // Se debe poner aqui o en el PlayerDirector
	public ActionTypes actionType;  // Tipo de accion
	public int actionPriority; // Orden de preferencia para ejecutar una accion
	public float actionDuration; // Duracion de la accion - Cuando actionDuration=0 es infinita
	public AnimationClip animationClip; // clip de animacion
	public AnimationClip alternativeAnimationClip; // animacion al final de la accion
	public AudioClip sound; // sonido
	public bool loopAnimation;	// Verdadero si la animacion se repite en loop (al acabar reproducra nuevamente la animacion - en el tiempo de duracion de la accion)
	public string triggeredObjectTag; // Si queremos que la accion se active mediante un objeto en particular...
	public float activationDistance; // ... con esta variable hasta que distancia se podra ejecutar la accion
	/// <summary>
	/// Move uses this as walking speed in units per second.
	/// </summary>
	public float customParameter; // Parametro para uso interno de las acciones de PlayerDirector
	/// <summary>
	/// When true, PlayerDirector sends itself a message named after actionType, such as Move or
	/// PickUp.
	/// </summary>
	public bool callDirectorFunction = true; // Flag para indicar si queremos ejecutar el PlayerDirector por defecto, sin true se podran definir criterios propios en OnAction
}
