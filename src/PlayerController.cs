using UnityEngine;

/// <summary>
/// Turns input into action requests for PlayerDirector. It also places the cursor object that sets
/// where the player faces and what it targets.
/// </summary>
[System.Serializable]
public class PlayerController : MonoBehaviour {

public InputManager inputManager; // Control utilizado
public PlayerCursor gameCursor; // Objeto que actua como cursor y otras ayudas
public PlayerDirector playerDirector; // Responsable del control de las animaciones y acciones
public Action[] actions;
public bool FPSInput;
// Comportamiento (en taps opuesto a los juegos FPS tradicionales)
public bool pointAndClickInput; // se ignora cuando FPSInput es true
// Pathfinding: funciona mejor con Point & Click Input - se puede usar con el teclado.
public Player_PathFinding pathFinding;
private Vector2 direction;
private bool requested;
private Vector3 directionFPS;
private bool inMove;
	
public virtual void Start (){
		playerDirector.gameCursor=gameCursor; // Se inicializa en el PlayerDirector la referencia a gameCursor
		directionFPS=Vector3.forward;
	}

// Devuelve la posicion en pantalla de la posicion actual + direction (Vector2)
public virtual Vector2 GetScreenPosition(){	
		// Each direction axis runs -1..1 around the screen centre. For example, (0.5, 0) on a
		// 1920x1080 screen gives (1440, 540).
		return new Vector2(Screen.width/2+ direction.x*Screen.width/2, Screen.height/2+ direction.y*Screen.height/2);
	}

public virtual Vector3 ScreenPositionToGameCursor(){ // Casteo de uno punto de la pantalla a un vector 3 en el juego
		var ray = Camera.main.ScreenPointToRay(new Vector3(GetScreenPosition().x, GetScreenPosition().y, 0));
		// The cursor lands on the horizontal plane through the player. A ray missing that plane
		// gives the world origin.
		var plane = new Plane(Vector3.up, transform.position);
		float distance;
		if (plane.Raycast(ray, out distance))
			return ray.GetPoint(distance);
		else
			return new Vector3(0,0,0);
	}
	
public virtual void Update () {           // La herramienta de control de juego se establece en x, y Screen.
		if(inputManager){
			direction= inputManager.GetDirection();
			// Se calcula la posicion del cursor
			if(gameCursor){
				// In direction mode the cursor follows input every frame. Point-and-click moves it
				// only on a press, and FPS mode keeps it one unit from the player.
				if(!pointAndClickInput && !FPSInput){
					gameCursor.gameObject.transform.position=ScreenPositionToGameCursor();
				}else if(FPSInput){
					if(inMove){
						gameCursor.gameObject.transform.position=transform.position+directionFPS;
					}else{
						gameCursor.gameObject.transform.position=transform.position+transform.forward;
					}
				}
			}else{
				Debug.Log("ERROR: please assign GameObject to 'gameCursor' property of "+inputManager.name);
			}
			// Se ejecutan las acciones establecidas
			if(inputManager.isAnyButtonPressed()){
				if(pointAndClickInput){ // Si estamos en un caso de objeto seleccionado que va hacia el objetivo o se queda a mitad de camino (es decir en el Point & Click)
					// Calculate the landing spot
					if(inputManager.buttonsControl[0].isPressed()){
						// Se calcula la posicion
						gameCursor.gameObject.transform.position=ScreenPositionToGameCursor();
						requested=true;
					}
				}else{
					// Clicando ejecutamos la accion menos Idle
					if(inputManager.buttonsControl[0].isPressed()){
						// Acts on whatever the cursor overlaps; the "null" tag from PlayerCursor
						// requests nothing.
						RequestActionByTag(gameCursor.GetTriggeredObjectTag());
					}
					// Comprobamos cual de los botones del movimiento NSEW esta activado y ejecutamos Move, sino ejecutamos Idle
					directionFPS=Vector3.zero;
					inMove=false;
					// Each pressed direction adds a world axis only while the cursor is over 0.1
					// units away. A diagonal therefore sums two axes, such as (1,0,1).
					if(direction.y>0 && Vector3.Distance(gameCursor.transform.position,transform.position)>0.1f){
						directionFPS+=Vector3.forward;
						inMove=true;
					}
					if(direction.y<0 && Vector3.Distance(gameCursor.transform.position,transform.position)>0.1f){
						directionFPS+=Vector3.back;
						inMove=true;						
					}
					if(direction.x<0 && Vector3.Distance(gameCursor.transform.position,transform.position)>0.1f){
						directionFPS+=Vector3.left;
						inMove=true;						
					}
					if(direction.x>0 && Vector3.Distance(gameCursor.transform.position,transform.position)>0.1f){
						directionFPS+=Vector3.right;
						inMove=true;						
					}					
					// With no direction held, no request is made and the current action runs on.
					if(inMove)RequestActionByID(ActionTypes.Move);
				}
			}else{
				// Idle is requested every frame no button is held. ManageAction accepts it only
				// after the current action's timer ends.
				RequestActionByID(ActionTypes.Idle);
			}
		}else{ // Si no hay inputManager podemos usar el pointAndClickInput junto a otros controles. Este control es el propuesto por defecto
			// Arrow keys turn 10 degrees per frame, not per second, and move forward 10 units per
			// second.
			requested=false;
			if(Input.GetKey(KeyCode.LeftArrow)){
				RequestActionByID(ActionTypes.Move);
				transform.Rotate(Vector3.down*10);
			}
			if(Input.GetKey(KeyCode.RightArrow)){
				RequestActionByID(ActionTypes.Move);
				transform.Rotate(Vector3.up*10);
			}
			if(Input.GetKey(KeyCode.UpArrow)){
				RequestActionByID(ActionTypes.Move);
				transform.Translate(Vector3.forward*10*Time.deltaTime);
			}
		}
		
		// In point-and-click mode, the queued cursor target is acted on only after the path finder
		// stops moving.
		if(pointAndClickInput){
			if(pathFinding.inMove){
				RequestActionByID(ActionTypes.Move);
			}else{
				if(requested){ // Si al llegar a pathFinding.inMove==false se ejecutó gameCursor.gameObject.transform.position=ScreenPositionToGameCursor();
					RequestActionByTag(gameCursor.GetTriggeredObjectTag());
					requested=false;
				}
			}
		}
		
	}


/// <summary>
/// Only the first action with that type is passed on; with no match nothing happens.
/// </summary>
public virtual void RequestActionByID(ActionTypes actionID){
		for(int i=0;i<actions.Length;i++){
			if(actions[i].actionType==actionID){
				playerDirector.ManageAction(actions[i]);
				break;
			}
		}
	}

public virtual void RequestActionByTag(string triggeredObjectTag){
		if(triggeredObjectTag!="null"){
			for(int i=0;i<actions.Length;i++){	
				if(actions[i].triggeredObjectTag==triggeredObjectTag){
					playerDirector.ManageAction(actions[i]);
					break;
				}			
			}
		}
	}
	
public virtual int GetActionIndexByID(ActionTypes actionID){
		for(int i=0;i<actions.Length;i++){
			if(actions[i].actionType==actionID){
				return i;
			}
		}
		// 0 is returned both for a match at index 0 and for no match.
		return 0;
	}
	
public virtual int GetActionIndexByTag(string triggeredObjectTag){
		if(triggeredObjectTag!="null"){
			for(int i=0;i<actions.Length;i++){
				if(actions[i].triggeredObjectTag==triggeredObjectTag){
					return i;
				}
			}
		}
		return 0;		
	}
	
public virtual Action GetActionByID(ActionTypes actionID){
		for(int i=0;i<actions.Length;i++){
			if(actions[i].actionType==actionID){
				return actions[i];
			}
		}
		// Falls back to the first action; an empty array throws here.
		return actions[0];
	}
	
public virtual Action GetActionByTag(string triggeredObjectTag){
		if(triggeredObjectTag!="null"){
			for(int i=0;i<actions.Length;i++){
				if(actions[i].triggeredObjectTag==triggeredObjectTag){
					return actions[i];
				}
			}
		}
		return actions[0];		
	}
	

}
