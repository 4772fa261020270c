/*
 * Stages a dragon attack. LiftToMid raises the dragon to a fixed height, fires a wave of arcing
 * projectiles at the player target, moves left, turns and fires a second wave, then moves back,
 * sets the Animator's DestroyDone trigger, turns back and lowers again. Each projectile is its own
 * coroutine with a delay, a landing offset around the target and an index. The index chooses which
 * projectile calls Hit on InBattleMovementAnimations and which ones play a sound. FlyOut raises
 * the dragon out of view and deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragonSpecialEvents : MonoBehaviour {
	Transform dragonT;
	/// <summary>
	/// Y coordinate the dragon is raised to, also used for the leftward position.
	/// </summary>
	float height = -2;
	public GameObject destroyProjectile;
	InBattleMovementAnimations iBMA;
	public GameObject animEffect;

	void Awake () {
		dragonT = transform;
	}

	void Start () {
		iBMA = GetComponent<InBattleMovementAnimations> ();
	}
	
	public void DestroyMap(){
	}

	public void LiftToMid(){
		StartCoroutine (ToMidHeight ());
	}

	IEnumerator ToMidHeight(){
		float r = 0;
		Vector3 initPos = dragonT.position;
		Vector3 midHeightPos = new Vector3 (initPos.x, height, initPos.z);
		Vector3 leftPos = new Vector3 (-2,height,initPos.z);

		Vector3 normalAngles = dragonT.localEulerAngles;
		// The turn adds 90 degrees about Y; at 16 per second it takes about a sixteenth of a
		// second.
		Vector3 turnAngles = new Vector3 (normalAngles.x, normalAngles.y + 90, normalAngles.z);

		//Lift up
		while (r < 1) {
			r += Time.deltaTime;
			dragonT.position = Vector3.Lerp (initPos, midHeightPos, r);
			yield return 0;
		}

		yield return new WaitForSeconds (1);

		StartDestroying (false);

		//Shift Left
		r = 0;
		while (r < 1) {
			// Half speed, so each sideways move takes about 2 seconds.
			r += Time.deltaTime * 0.5f;
			dragonT.localPosition = Vector3.Lerp (midHeightPos, leftPos, r);
			yield return 0;
		}

		//Turn to destroy

		r = 0;
		while (r < 1) {
			r += Time.deltaTime * 16;
			dragonT.localEulerAngles = Vector3.Lerp (normalAngles, turnAngles, r);
			yield return 0;
		}

		StartDestroying (true);

		//Shift Back
		r = 0;
		while (r < 1) {
			r += Time.deltaTime * 0.5f;
			dragonT.localPosition = Vector3.Lerp (leftPos, midHeightPos, r);
			yield return 0;
		}

		GetComponent<Animator> ().SetTrigger ("DestroyDone");

		//Turn to Attack.
		r = 0;
		while (r < 1) {
			r += Time.deltaTime * 4;
			dragonT.localEulerAngles = Vector3.Lerp (turnAngles, normalAngles, r);
			yield return 0;
		}

		//Lift Downs
		r = 0;
		while (r < 1) {
			r += Time.deltaTime;
			dragonT.localPosition = Vector3.Lerp (midHeightPos, initPos, r);
			yield return 0;
		}
	}

	/// <summary>
	/// The first wave sends 25 projectiles, whose x offsets run from 2 down to -0.4 in steps of
	/// 0.1, each with a y offset between 0.1 and 0.7 below the target. The second wave sends 15,
	/// with x offsets from 2 up to 3.4; it passes index 0 to each, so none of them calls Hit and
	/// all of them play the sound.
	/// </summary>
	void StartDestroying(bool back){
		if(!back){
			for (int i = 0; i < 25; i++) {
				// The delay grows with the index, so projectile 24 leaves after about 0.72 to 0.96
				// seconds.
				StartCoroutine (CastDestroyProjectile (4.5f, 0.25f,new Vector2(2-(i*0.1f),-Random.Range(0.1f,0.7f)),i,i * Random.Range(0.03f,0.04f)));	
			}
		}else{
			//Only does a few to save performance
			for (int i = 0; i < 15; i++) {
				StartCoroutine (CastDestroyProjectile (4.5f, 0.25f,new Vector2(2+(i*0.1f),-Random.Range(0.1f,0.7f)),0,i * Random.Range(0.02f,0.03f)));	
			}
		}
	}

	public IEnumerator CastDestroyProjectile(float speed, float arc, Vector2 XYoffset, int k, float delay){
		if (delay != 0) {
			yield return new WaitForSeconds (delay);
		}

		// Only index 20 of the first wave calls Hit, so the hit comes partway through the wave.
		if (k == 20) {
			iBMA.Hit ();
		}

		if ((k % 3) == 0) {
			// Uses the second CustomSoundPlay on this object; with k % 3 the first wave plays it
			// for every third projectile.
			GetComponents<CustomSoundPlay> () [1].PlaySound ();
		}
		GameObject projectile = Instantiate (destroyProjectile, iBMA.caster.transform.position, destroyProjectile.transform.rotation,iBMA.initScript.enemyBattler.transform);//Instancias el proyectil

		Vector3 startPos = projectile.transform.position;
		Vector3 endPosition = iBMA.initScript.playerTarget.transform.position;
		endPosition = new Vector3 (endPosition.x + XYoffset.x, endPosition.y + XYoffset.y, endPosition.z);

		while (Mathf.Abs((projectile.transform.position - endPosition).x) >= 0.02){
			float x0 = startPos.x;
			float x1 = endPosition.x;
			float dist = x1 - x0;

			float nextX = Mathf.MoveTowards (projectile.transform.position.x, x1, speed * Time.deltaTime);
			// x moves toward the target at a fixed speed, and baseY follows the straight line from
			// start to end for that x.
			float baseY = Mathf.Lerp (startPos.y, endPosition.y, (nextX - x0) / dist);
			// A parabola that is zero at both ends and peaks at the midpoint: there
			// (d/2)(-d/2)/(-0.25 d²) = 1, so the peak sits arc (0.25) above the straight line.
			float arcHeight = arc * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);

			Vector3 nextPos = new Vector3 (nextX, baseY + arcHeight, projectile.transform.position.z);

			// Turns the projectile to face its step of motion this frame, so it tilts along the
			// arc.
			projectile.transform.rotation = LookAt2D (nextPos - projectile.transform.position);
			projectile.transform.position = nextPos;
			yield return 0;
		}

		// The impact effect is made a child of the player target but placed where the projectile
		// landed.
		GameObject AnimationGO = Instantiate (animEffect, iBMA.initScript.playerTarget.transform, false);
		AnimationGO.transform.position = projectile.transform.position;

		Destroy (projectile);
	}

	public void FlyOut(){
		StartCoroutine (FlyingOut ());
	}

	IEnumerator FlyingOut(){
		Vector3 initPos = dragonT.localPosition;
		Vector3 endPos = new Vector3 (initPos.x, initPos.y + 25, initPos.z);

		float r = 0f;
		while (r < 1) {
			// Rises 25 units over about 1.67 seconds at a rate of 0.6, then the object is
			// deactivated.
			r += Time.deltaTime * 0.6f;
			dragonT.localPosition = Vector3.Lerp (initPos, endPos, r);
			yield return 0;
		}

		gameObject.active = false;
	}

	/// <summary>
	/// Returns a rotation about Z that points the local X axis along the given 2D direction.
	/// </summary>
	static Quaternion LookAt2D (Vector2 forward){ 
		return Quaternion.Euler (0, 0, Mathf.Atan2 (forward.y, forward.x) * Mathf.Rad2Deg);
	}
		
}
