/*
 * Keeps the camera at the offset it had from the target at Start, easing toward that point each
 * frame with SmoothDamp over roughly smoothTime seconds.
 */
using UnityEngine;

[System.Serializable]
public class FollowingCamera : MonoBehaviour {
	
	public Transform target;
	public float smoothTime = 0.3f;
	private Vector3 velocity = Vector3.zero;
	private Vector3 initialPosition;
	
public virtual void Start (){
		initialPosition=transform.position-target.position;
	}
	
public virtual void Update () {
		var position = new Vector3(target.position.x+initialPosition.x, target.position.y+initialPosition.y, target.position.z+initialPosition.z);
		transform.position = Vector3.SmoothDamp(transform.position, position, ref velocity, smoothTime);
	}
}
