/*
 * Keeps a fixed pool of traffic cars and reactivates them ahead of the player. Each FixedUpdate
 * moves the spawner carForwardDistance ahead in z. Once it passes nextPos, it tries one spawn
 * point from each half of pointSpawn, then pushes nextPos minSpawnDistance further.
 */
using UnityEngine;

public class TrafficSpawner : MonoBehaviour {

	public GameObject[] trafficPrefab;
	public Transform cacheTrafficFolder;//папка с объектами трафика
	public Transform[] pointSpawn;//точки спауна
	public float carForwardDistance = 65f;
	public int poolSize = 20;//пулинг
	public float minSpawnDistance = 10f;

	private Transform myTransform;//наша позиция
	private Transform playerTransform;
	private GameObject[] poolContent;//сам пул
	private int globalIndexOfPoolObject;//информация о следующем спауне
	/// <summary>
	/// Starting at the lowest float makes the first FixedUpdate spawn.
	/// </summary>
	private float nextPos = float.MinValue;
	
	void Awake(){
		myTransform = transform;
		PoolFilling();//заполняем пул
	}
	
	void Start () {
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
	}

	void FixedUpdate () {
		myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, 
		                                   playerTransform.position.z + carForwardDistance);
		Spawn();
	}

	void PoolFilling(){
		poolContent = new GameObject[poolSize];
		for (int i = 0; i < poolSize; i++) {
			GameObject traffic = trafficPrefab[Random.Range(0, trafficPrefab.Length)];
			// Pool cars are created once, inactive, at the origin; spawning only reactivates and
			// moves them.
			poolContent[i] = Instantiate(traffic, Vector3.zero, Quaternion.identity) as GameObject;
			poolContent[i].SetActive(false);
		}
	}

	void Spawn(){
		if(myTransform.position.z < nextPos){
			return;
		}
		if(playerTransform && poolContent.Length > 0){
			// Integer Random.Range excludes the upper bound, so this picks from the first half;
			// with 6 points, that is indices 0 to 2.
			int rnd = Random.Range(0, pointSpawn.Length/2);
			Transform point = pointSpawn[rnd];
			if(!point.gameObject.GetComponent<PointSpawn>().pointSpawnBusy){
				// The scan starts at the shared index and does not wrap, so if every car from
				// there to the end is active, no car is placed at this point.
				for (int i = globalIndexOfPoolObject; i < poolSize; i++) {
					if(poolContent[i].activeSelf == false){
						poolContent[i].SetActive(true);//активируем объект в пуле
						globalIndexOfPoolObject ++; //переходим к следующему созданию
						if(globalIndexOfPoolObject == poolSize){
							globalIndexOfPoolObject = 0;
						}
						// The x and z come from the point, and the height comes from the car's
						// pivotY.
						poolContent[i].transform.position = new Vector3(point.position.x, 
														poolContent[i].GetComponent<TrafficAuto>().pivotY, point.position.z);
						poolContent[i].transform.rotation = point.rotation;//устанавливаем повороты объектов
						break;
					}
				}
			}
			rnd = Random.Range(pointSpawn.Length/2, pointSpawn.Length);
			point = pointSpawn[rnd];
			if(!point.gameObject.GetComponent<PointSpawn>().pointSpawnBusy){
				for (int i = globalIndexOfPoolObject; i < poolSize; i++) {
					if(poolContent[i].activeSelf == false){
						poolContent[i].SetActive(true);//активируем объект в пуле
						globalIndexOfPoolObject ++; //переходим к следующему созданию
						if(globalIndexOfPoolObject == poolSize){
							globalIndexOfPoolObject = 0;
						}
						poolContent[i].transform.position = new Vector3(point.position.x, 
					                                poolContent[i].GetComponent<TrafficAuto>().pivotY, point.position.z);
						poolContent[i].transform.rotation = point.rotation;//устанавливаем повороты объектов
						break;
					}
				}
			}
			// This is set only when a spawn attempt ran, so with an empty pool the check repeats
			// every step.
			nextPos = myTransform.position.z + minSpawnDistance;
		}
	}
}
