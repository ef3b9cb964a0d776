/*
 * Drives a traffic car forward every frame; each bullet hit destroys the bullet and costs 20
 * health, so from the 100 set in Start five hits bring it to zero, after which Update spawns an
 * effect, adds one to GameManager.Instance.VehiclesKilled and destroys the car.
 */
using UnityEngine;
using UnityEngine.UI;

public class trafficCar : MonoBehaviour {
	public float Health;
	/// <summary>
	/// Guards the kill so it is counted only once before the Destroy takes effect.
	/// </summary>
	private bool JustOnce = true;
	private Transform thisTrans;
	public float speed;
	public Transform[] wheelObjs;
	public float wheelTurnSpeed;
	public GameObject CollisionIns;
	public GameObject Frac;
	public bool OnCollided = true;
	private void Start () {
		Health = 100.0f;
		thisTrans = this.transform;
	}
	private void OnCollisionEnter(Collision collision) {
		if (collision.collider.tag == "Bullet") {
			Destroy (collision.collider.gameObject);
			Health -= 20;
		}
	}
	private void Update () {
		this.transform.Translate (Vector3.forward * Time.deltaTime * speed);
		if(Health <= 0 && JustOnce == true) {
			JustOnce = false;
			Instantiate (CollisionIns, this.transform.position, this.transform.rotation);
			GameManager.Instance.VehiclesKilled++;
			Destroy (this.gameObject);
		}
	}
	private void OnBecameInvisible() {
		// Removes the car one second after it leaves all camera views.
		Destroy (this.gameObject, 1.0f);
	}
	public void StopCar() {
		speed = 0;
		wheelTurnSpeed = 0;
	}
}
