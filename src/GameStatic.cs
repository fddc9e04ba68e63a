/*
 * Holds the chosen difficulty as a static int, starting at 3.
 */
using UnityEngine;

public class GameStatic : MonoBehaviour {
	//选择难度
	public static int _levelSelect=3;
}
