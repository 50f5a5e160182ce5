/*
 * Unity component whose Start and Update hooks have empty bodies.
 */
using UnityEngine;

public class AchievementGroup : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
