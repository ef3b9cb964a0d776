/*
 * Counts vehicles killed; Start publishes the instance through the static Instance field.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public int VehiclesKilled;

	public static GameManager Instance;

	void Start () {
		Instance = this;
	}
}
