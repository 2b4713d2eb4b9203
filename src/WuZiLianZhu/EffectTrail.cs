/*
 * Starts one coloured trail particle system for a ball colour, after an optional delay.
 */
using UnityEngine;
using System.Collections;

namespace WuZiLianZhu{
	
public class EffectTrail : MonoBehaviour {
	public ParticleSystem particleRedTrail ;
	public ParticleSystem particleBlueTrail ;
	public ParticleSystem particleYellowTrail ;
	public ParticleSystem particleGreenTrail ;
	public ParticleSystem particleNavyTrail ;
	public ParticleSystem particlePinkTrail ;
	public ParticleSystem particlePurpleTrail ;
	public ParticleSystem particleOrangeTrail ;
	public Material trail;

	
	/// <summary>
	/// Each handled colour activates its system at once and plays it after delay seconds. CadetBlue
	/// uses the orange trail, Salmon the purple and RosyBrown the pink; any other colour starts
	/// nothing.
	/// </summary>
	public void PlayTrailEffect(BallColor color,float delay= 0.0f){
		if(color == BallColor.Red){
			particleRedTrail.gameObject.SetActive (true);
			StartCoroutine(PlayEffect(delay,particleRedTrail));
		}else if(color == BallColor.Blue){
			particleBlueTrail.gameObject.SetActive (true);
			StartCoroutine(PlayEffect(delay,particleBlueTrail));
		}else if(color == BallColor.Yellow){
			particleYellowTrail.gameObject.SetActive (true);
			StartCoroutine(PlayEffect(delay,particleYellowTrail));
		}else if(color == BallColor.Green){
			particleGreenTrail.gameObject.SetActive (true);
			StartCoroutine(PlayEffect(delay,particleGreenTrail));
		}else if(color == BallColor.CadetBlue){
			particleOrangeTrail.gameObject.SetActive (true);
			StartCoroutine(PlayEffect(delay,particleOrangeTrail));
		}else if(color == BallColor.Salmon ){
			particlePurpleTrail.gameObject.SetActive (true);
			StartCoroutine(PlayEffect(delay,particlePurpleTrail));
		}else if(color == BallColor.RosyBrown){
			particlePinkTrail.gameObject.SetActive (true);
			StartCoroutine(PlayEffect(delay,particlePinkTrail));
		}
	}

	/// <summary>
	/// Runs as a coroutine on this component, so deactivating this object before the delay ends
	/// cancels the pending Play.
	/// </summary>
	IEnumerator PlayEffect(float delay,ParticleSystem particle){
		yield return new WaitForSeconds (delay);
		particle.Play();
	}
	

}
}
