/*
 * Unity component whose Start and Update hooks have empty bodies.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
