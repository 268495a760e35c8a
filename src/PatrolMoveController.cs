/*
 * Walks this transform around a PatrolRoute's points, turning gradually toward the current target
 * and moving along its own facing each frame. yType chooses whether height stays at the starting
 * Y, stays free, or sinks under scaled gravity.
 */
using UnityEngine;

public class PatrolMoveController : MonoBehaviour {
	public PatrolRoute patrolRoute;
	public float patrolPointRadius = 0.5f;
    public float moveSpeed = 10;
    public float angularSpeed = 0.3f;
    public  enum YType{
		FREE,FREEZE,GRAVITY
	}
	public YType yType=YType.FREEZE;
	
	private float YPos;
	private Transform character;
	private int nextPatrolPoint;

	private int patrolDirection = 1;
	
	public void Start () {
		character = transform;
		YPos = character.position.y;
		// register enemy with route
		patrolRoute.Register (transform.parent.gameObject);
	}
	
	public void OnEnable () {
		// find closest patrol point
		nextPatrolPoint = patrolRoute.GetClosestPatrolPoint (transform.position);
	}
	
	public void OnDestroy () {
		// unregister enemy with route
		patrolRoute.UnRegister (transform.parent.gameObject);
	}
	
	public void Update () {
		if(patrolRoute == null || patrolRoute.patrolPoints.Count == 0) 
			return;

		Vector3 moveDir = patrolRoute.patrolPoints[nextPatrolPoint].position - character.position;
		
		if (yType==YType.FREEZE) {
			moveDir.y = 0;
		}
		
		// Squared lengths are compared to skip a square root; with a radius of 0.5, a point counts
		// as reached once the squared distance is below 0.25.
		if(moveDir.sqrMagnitude < patrolPointRadius * patrolPointRadius){
			nextPatrolPoint += patrolDirection;

			if(nextPatrolPoint < 0){
				nextPatrolPoint = 1;
				patrolDirection = 1;
			}
			
			if(nextPatrolPoint >= patrolRoute.patrolPoints.Count){
				if(patrolRoute.pingPong){
					patrolDirection = -1;
					// With 5 points and ping-pong, index 5 becomes 3 and the walk heads back; Max
					// keeps a one-point route at index 0.
					nextPatrolPoint = Mathf.Max(patrolRoute.patrolPoints.Count-2, 0);
				}else
					nextPatrolPoint = 0;
			}
		}

		moveDir.Normalize ();
		
		character.rotation = Quaternion.Lerp(character.rotation, Quaternion.LookRotation(moveDir,Vector3.up), Time.deltaTime * angularSpeed);
		// Movement follows the current facing, not moveDir, so the path curves while the rotation
		// catches up.
		character.position += transform.forward.normalized * Time.deltaTime * moveSpeed;

		if (yType==YType.GRAVITY) {
			character.position += Physics.gravity*Time.deltaTime*0.1f;
		}
		
		if (yType==YType.FREEZE) {
			Vector3 pos=character.position;
			pos.Set(character.position.x,YPos,character.position.z);
			character.position = pos;
		}
	}
}
