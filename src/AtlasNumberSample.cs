/*
 * On click, adds a TTPAtlasNumber prefab as a child, shows a random number from 0 to 999 on it and
 * asks it to remove itself after one second.
 */
using UnityEngine;

public class AtlasNumberSample : MonoBehaviour {

	public GameObject prefabAtlasNumber;

	public void btnClick()
	{
		uint number = (uint)Random.Range(0, 1000);

		Debug.Log (number);

		GameObject goAtlasNumber = NGUITools.AddChild(this.gameObject, prefabAtlasNumber);
		TTPAtlasNumber atlasNumber = goAtlasNumber.GetComponent<TTPAtlasNumber>();
		atlasNumber.setNumber(number);
		atlasNumber.delayDestory(1f);
	}
}
