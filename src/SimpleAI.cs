/*
 * Drives an enemy that hides its model and sleeps its rigidbody when the target is beyond twice
 * activeDistance, patrols around its spawn point while hidden, and chases or attacks once visible.
 * Update chooses the behaviour each frame from life and distance. ApplyDamage lowers life and
 * starts a three-second timer that Die counts down before deactivating the object, and OnDisable
 * then restores life and moves a pooled death effect.
 */
using UnityEngine;

[System.Serializable]
public class SimpleAI : MonoBehaviour{
	public float life=10;
	public float speed=10;
	public float damage=2;
	public float meleeDistance=2;
	public float attackRate=2;
	public bool enableRangedAttack=true;
	public bool enablePatrol=true;
	public float patrolRange=10;
	public float activeDistance=10;
	public Player_PathFinding pathFinder;
	public GameObject target;
	private float startSpeed;
	private float rangedAttackDistance;
	private float timer;
	public GameObject animatedObject;
	private float attackDistance;
	public Action_FX AttackFX;
	public Action_FX MoveFX;
	public Action_FX HitFX;
	public Action_FX DieFX;
	private float initialLife;
	public GameObject bloodParticles;
	public GameObject weaponTrail=null;
	private Vector3 origin;
	public PoolManager FX_Pool;
	public string tagDeathFX;
public virtual void  Start (){
		startSpeed=speed;
		// Ranged enemies stop at half activeDistance, so activeDistance 10 gives an attack range
		// of 5; melee ones use meleeDistance.
		rangedAttackDistance=activeDistance/2;
		if(enableRangedAttack){
			attackDistance=rangedAttackDistance;
		}else{
			attackDistance=meleeDistance;
		}
		initialLife=life;
		Quaternion rotation=transform.rotation;
		rotation.y=Random.rotation.y;
		transform.rotation=rotation;
		origin=transform.position;
	}
	
public virtual void  Update (){
		if(life>0){
			// With the default activeDistance of 10, the model appears within 20 units of the
			// target and hides beyond that.
			if(Vector3.Distance(transform.position,target.transform.position)<=activeDistance*2){
				if(!animatedObject.active){
					GetComponent<Rigidbody>().WakeUp();
					animatedObject.SetActiveRecursively(true);	
				}
			}else{
				if(animatedObject.activeSelf){
					GetComponent<Rigidbody>().Sleep();	
					animatedObject.SetActiveRecursively(false);			
				}	
			}
			// Whether the model is active decides between attack, chase and patrol.
			if(animatedObject.activeSelf){
				if(Vector3.Distance(transform.position,target.transform.position)<=attackDistance){	
					Attack();			
				}else{	
					Move();
				}
			}else{
				if(enablePatrol){	
					Patrol();	
				}			
			}
		}else{
			Die();
		}
	}
public virtual void  Patrol (){
		if (weaponTrail)
			weaponTrail.SetActive(false);
		RaycastHit hit;
		// Distance is measured on the horizontal plane by giving origin the enemy's own height;
		// beyond patrolRange it turns back toward its spawn point.
		if(Vector3.Distance(new Vector3(origin.x,transform.position.y,origin.z),transform.position)>patrolRange){
			transform.LookAt(new Vector3(origin.x,transform.position.y,origin.z));
			MoveFX.PerformAction(animatedObject);
			// Patrol walks at two thirds of the start speed, so 10 becomes about 6.67.
			speed=startSpeed/1.5f;
			transform.Translate(Vector3.forward*speed*Time.deltaTime);
		}else{
			// An obstacle within meleeDistance ahead makes it turn in place at 100 degrees per
			// second instead of walking.
			if(Physics.Raycast(transform.position,transform.forward,out hit,meleeDistance)){
				transform.Rotate(Vector3.up,100*Time.deltaTime);
			}else{
				MoveFX.PerformAction(animatedObject);
				speed=startSpeed/1.5f;
				transform.Translate(Vector3.forward*speed*Time.deltaTime);	
			}
		}
	}
		
public virtual void  Attack (){
		// Speed is zeroed while attacking; Move and Patrol set it again from startSpeed.
		speed=0;		
		if (weaponTrail)
			weaponTrail.gameObject.SetActive(true);
		// A ranged attack fires only when no collider but the target's own lies toward the target
		// within rangedAttackDistance; otherwise the enemy keeps chasing.
		RaycastHit hit;
		if(!enableRangedAttack || (enableRangedAttack && (!Physics.Raycast(transform.position,target.transform.position-transform.position,out hit,rangedAttackDistance) || hit.transform==target.transform))){
			var lookAt=target.transform.position;
			lookAt.y=transform.position.y;
			transform.LookAt(lookAt);
			// timer is the cooldown: each strike sets it to attackRate and it drains below, so
			// with attackRate 2 the enemy strikes at most every two seconds.
			if(timer<=0){	
			AttackFX.PerformAction(animatedObject);
				if(enableRangedAttack){
					// Ranged attacks go to any RangedAttack receiver on this object or its
					// children; melee sends ApplyDamage with damage to the target's hierarchy.
					BroadcastMessage("RangedAttack",SendMessageOptions.DontRequireReceiver);	
				}else{
					target.BroadcastMessage("ApplyDamage", damage,SendMessageOptions.DontRequireReceiver);								
				}
				timer=attackRate;
			}
		}else{				
			Move();
		}	
		if(timer>0){timer-=Time.deltaTime;}
	}
	
public virtual void  Move (){
		// Disable the weaponTrail when I'm not attacking
		if (weaponTrail)
			weaponTrail.gameObject.SetActive(false);

		speed=startSpeed;
		// The forward step follows whatever heading the object has after
		// pathFinder.PathFinding(target) runs.
		pathFinder.PathFinding(target);
		MoveFX.PerformAction(animatedObject);
		transform.Translate(Vector3.forward*speed*Time.deltaTime);
	}
	
public virtual void  Die (){ // Se ejecuta cuando la vida llega a 0
		// Runs every frame while life is not positive; ApplyDamage set timer to 3, so about three
		// seconds after the killing hit the collider is re-enabled, the tag set to enemy and the
		// object deactivated.
		timer-=Time.deltaTime;
		if(timer<=0){
			GetComponent<Collider>().enabled=true;
			gameObject.tag="enemy";
			GetComponent<Rigidbody>().WakeUp();
			gameObject.SetActiveRecursively(false);				
		}
	}
	
public virtual void  OnDisable (){
		// Fires on that deactivation, resetting life for reuse and placing the pooled effect named
		// tagDeathFX where the enemy stood.
		if(initialLife>0){life=initialLife;} // Se resetea la vida original
		if(FX_Pool){ // Si esta asignado el Pool
			var currentDeathFX= FX_Pool.GetObjectByName(tagDeathFX);
			if(currentDeathFX){ // Si se encontro el objecto de la particula
				currentDeathFX.transform.position=transform.position; // Se asigna la posicion actual
			}
		}
	}
public virtual void  ApplyDamage (float amount){ // Aplica daño a la vida -> Se envia desde el ataque del Player con la distancia para saber si te golpea
		life-=amount;
		bloodParticles.SetActive(true);	
		HitFX.PerformAction(animatedObject);
		// The killing hit untags the enemy, disables its collider and sleeps its rigidbody during
		// the death delay; Open reaches any receiver on this object.
		if(life<=0){			
			DieFX.PerformAction(animatedObject);			
			timer=3;			
			gameObject.tag="Untagged";
			GetComponent<Collider>().enabled=false;
			GetComponent<Rigidbody>().Sleep();
			gameObject.SendMessage("Open",SendMessageOptions.DontRequireReceiver);						
		}
	}
	
}
