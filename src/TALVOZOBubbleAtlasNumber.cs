/*
 * Holds one static method, CreateNumber, which takes a parent, a position and a number.
 */
using UnityEngine;

public class TALVOZOBubbleAtlasNumber : MonoBehaviour
{
	public static void CreateNumber(GameObject parent,Vector3 pos,int number)
	{
	}							 
}
