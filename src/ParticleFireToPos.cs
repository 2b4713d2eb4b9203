/*
 * Points a particle emitter at a target object and sets particle lifetime so particles moving at
 * the velocity limit die on reaching it.
 */
using UnityEngine;

public class ParticleFireToPos : MonoBehaviour
{
	public ParticleSystem particles;
	public GameObject goTarget;

	private float _duration = 0 ;

	void Awake ()
	{
		particles.Stop ();
	}

	public float FireToTarget(GameObject go,Vector3 fixRotation,float delay = 0){

		goTarget = go;
		_duration = 0;


		float distance = Vector3.Distance (gameObject.transform.position, goTarget.transform.position);
		float speed = particles.limitVelocityOverLifetime.limit.constant;
		// Lifetime is distance over the velocity limit, so 300 units at 600 per second gives 0.5
		// seconds, the value also returned.
		float lifetime = distance / speed ;	

		particles.startLifetime = lifetime ; 

		gameObject.transform.LookAt (goTarget.transform);
		// fixRotation is added on top of the LookAt facing.
		gameObject.transform.Rotate (fixRotation);

		// A delay of exactly 0 plays at once; any other value plays through Invoke.
		if(delay!= 0)
		{
			this.Invoke ("PlayEffect", delay);
		}
		else
		{
			particles.Play ();
		}

		return lifetime;

	}

	void PlayEffect()
	{
		particles.Play ();
	}


}
