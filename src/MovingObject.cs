/*
 * Base class for grid movers. Move casts a line one step ahead, reserves the target cell in
 * GameManager.enemiesPosTaken and starts SmoothMovement. AttemptMove passes a blocking component
 * of type T to the subclass's OnCantMove. Start caches the collider and rigidbody, so it must run
 * before Move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class MovingObject : MonoBehaviour {
	public LayerMask blockingLayer;
	BoxCollider2D boxCollider;
	Rigidbody2D rb2D;
	public float moveTime = 0.1f;
	public float attackRate = 0.5f;
	float inversemoveTime;
	public bool breakMe;



	// Use this for initialization
	protected virtual void Start () 
	{
		boxCollider = GetComponent <BoxCollider2D>();
		rb2D = GetComponent <Rigidbody2D>();
		// Speed in units per second: a moveTime of 0.1 gives 10, so a one-unit step takes about
		// 0.1 s.
		inversemoveTime = 1f / moveTime;
	}

	protected virtual void IAmMoving(){

	}


	public bool Move(int xDir, int yDir, out RaycastHit2D hit)
	{
		Vector2 start = transform.position;
		Vector2 end = start + new Vector2 (xDir, yDir);
		// The object's own collider is off during the linecast so the cast cannot hit the object
		// itself.
		boxCollider.enabled = false;
		hit = Physics2D.Linecast (start, end, blockingLayer);
		boxCollider.enabled = true;
		// Objects tagged Golomb or Golomb2 never move, but hit is still filled so AttemptMove can
		// report what blocks them.
		if (tag == "Golomb" || tag =="Golomb2") {
			return false;
		}

		// Flips the sprite by negating scale.x when the step goes against the way it faces.
		if (start.x < end.x && transform.localScale.x<0 || start.x>end.x && transform.localScale.x>0) {
			transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
		}

		if (hit.transform == null) {
			// Other movers refuse a cell already reserved within squared distance 0.5; the player
			// skips this check but still reserves its cell.
			if (transform.tag != "Player") {
				foreach (var pos in GameManager.instance.enemiesPosTaken) {
					var squaredDistance = new Vector2 ();
					squaredDistance.x = (transform.position.x + xDir) - pos [0];
					squaredDistance.y = (transform.position.y + yDir) - pos [1];

					if (Vector2.SqrMagnitude (squaredDistance) < 0.5) {

						return false;
					}
				}
			}

			GameManager.instance.enemiesPosTaken.Add(new float[]{transform.position.x + xDir, transform.position.y + yDir});
			// Hook for subclasses, called on each successful step before the slide starts.
			IAmMoving ();
			StartCoroutine(SmoothMovement (end));

			return true;
		}

		return false;
	}


	public IEnumerator SmoothMovement (Vector3 end)
	{
		float sqrRemainingDistance = (transform.position - end).sqrMagnitude;
		// Slides at inversemoveTime units per second until the squared distance falls to
		// float.Epsilon.
		while(sqrRemainingDistance > float.Epsilon)
		{
			Vector3 newPosition = Vector3.MoveTowards(rb2D.position, end, inversemoveTime * Time.deltaTime);
			rb2D.MovePosition (newPosition);
			sqrRemainingDistance = (transform.position - end).sqrMagnitude;

			yield return null;
		}
	}


	public virtual void AttemptMove <T> (int xDir, int yDir)
		where T : Component
	{
		RaycastHit2D hit;
		bool canMove = Move (xDir,yDir,out hit);
		// A null hit means either a completed move or a step refused by a reservation. OnCantMove
		// runs only for a blocked step whose hit object has a T.
		if (hit.transform == null)
			return;
		T hitComponent = hit.transform.GetComponent<T>();
		if(!canMove && hitComponent != null)
		{
			
			OnCantMove<T>(hitComponent);
		}
	}

	protected abstract void OnCantMove <T>(T component) where T: Component;

	void Update () {

	}

}
