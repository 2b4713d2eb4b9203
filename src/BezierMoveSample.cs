/*
 * On click, spawns a number prefab at a random point below the centre. It then flies the prefab
 * with BezierMoveAnimation to (0, 500, 0) over one second, bending the path by the deviation
 * field.
 */
using UnityEngine;

public class BezierMoveSample : MonoBehaviour {

	public GameObject prefabAtlasNumber;
	public float deviation = 80;

	// Animation 路径数组（3个元素：起始点，中间点，结束点）
	private Vector3[] path = null;

	// Animation 开始位置偏移参考
	private Vector3 rootPosition;

	public void btnClick()
	{
		uint number = (uint)Random.Range(0, 1000);
		
		// fly number
		GameObject flyObj = NGUITools.AddChild(this.gameObject, prefabAtlasNumber);
		flyObj.GetComponent<TTPAtlasNumber>().setNumber(number);
		// Integer Random.Range excludes its maximum, so x falls in -200 to 199 and y in -400 to
		// -1.
		Vector3 vFlyStartPos = new Vector3((float)Random.Range(-200,200), (float)Random.Range(-400, 0), 0);
		flyObj.transform.localPosition = vFlyStartPos;
		
		Vector3 vDesPos = new Vector3(0, 500, 0);
		
		BezierMoveAnimation ani = flyObj.AddComponent<BezierMoveAnimation>();
		ani.Play(vDesPos, 1.0f, 0, deviation);
	}

	void OnDrawGizmos() 
	{
		// animation path
		if(path != null && path.Length > 0)
			iTween.DrawPath(path);
	}
}
