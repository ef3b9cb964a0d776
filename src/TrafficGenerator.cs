/*
 * Spawns opponents, and every other time also a traffic car, ahead of the object named "Player" on
 * a repeating timer. The timer is started once, from the first Update after Start. Start publishes
 * the instance through the static Instance field.
 */
using UnityEngine;

public class TrafficGenerator : MonoBehaviour {

	public GameObject[] trafficCars,
						Coins,
						PowerUps;
	public float[] TrafficPositionsX , TrafficPositionsZ;
	public Transform PlayerObj ;
	public bool IsGameStarted;
	public bool IsBoosted ;

	public GameObject Apache;
	public GameObject Timer;
	public GameObject JumpTruck;
	public GameObject Fuel;
	public GameObject Opponent;
	public float[] OppPosX;
	public int[] OppPosZ;
	int x=0;
	public static TrafficGenerator Instance;
	/// <summary>
	/// Toggles on each generateOpponents call so that only every second call adds a traffic car.
	/// </summary>
	bool obson=false;




	// Use this for initialization
	void Start () {
		Instance = this;
		IsBoosted = false;
		IsGameStarted = true;	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(IsGameStarted==true)
		{
			 // These are the int overloads of Random.Range, so the first call comes after 10 to 24
			 // seconds and then repeats every 3 to 5 seconds. IsGameStarted is cleared right after
			 // so this is only scheduled once.
			 InvokeRepeating ("generateOpponents", Random.Range (10, 25), Random.Range(3, 6));
             
			IsGameStarted = false;
		}
	}

    void generateTraffic()
    {
        int randomTraffic = Random.Range(0, 10);
        GameObject go = Instantiate(trafficCars[randomTraffic]);
        go.transform.position = new Vector3(TrafficPositionsX[x], 0f, PlayerObj.transform.position.z + 200);
        
        if (x >= TrafficPositionsX.Length - 1)
            x = 0;
        else
            x++;
    }

    void generateOpponents()
    {

        GameObject go = Instantiate(Opponent);
        go.transform.position = GameObject.Find("Player").transform.position;
        // X is picked between -78 and -37.9, and z lies 30 to 69 units past the player.
        go.transform.position = new Vector3(Random.Range(-78.0f, -37.9f), go.transform.position.y, go.transform.position.z + Random.Range(30, 70));

        if (obson == true)
        {
            // Picks from the first five trafficCars entries (indexes 0 to 4), so the array needs
            // at least five.
            GameObject go1 = Instantiate(trafficCars[Random.Range(0, 5)]);
            go1.transform.position = GameObject.Find("Player").transform.position;
            // The z offset is taken from the new opponent, not the player, so the car lands 130 to
            // 218 units past the player. X is an int from -75 to -43.
            go1.transform.position = new Vector3(Random.Range(-75, -42), go.transform.position.y, go.transform.position.z + Random.Range(100, 150));
            // Each extra traffic car is removed after 20 seconds whether or not it was passed.
            Destroy(go1, 20.0f);
            obson = false;
        }
        else
            obson = true;

    }

    void GenerateFuel()
    {
        GameObject Fu = Instantiate(Fuel);
        Fu.transform.position = new Vector3(TrafficPositionsX[Random.Range(0, TrafficPositionsX.Length)], 0f, PlayerObj.transform.position.z + 250);
    }
	
}//script end
