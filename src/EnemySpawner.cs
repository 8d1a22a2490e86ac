/*
 * Counts frames and, whenever the count reaches TimeDelay, spawns one EnemyPrefab at this object's
 * position and rotation and resets the count, until counter equals totalenemies.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

	public GameObject EnemyPrefab;

	public int SpawnTimer;

	public int SpawnStage;

	public int TimeDelay;
	public int counter;
	public int totalenemies;
	// Use this for initialization
	void Start () {
		SpawnTimer = 0;
		SpawnStage = 1;
	}
	
	// Update is called once per frame
	void Update ()
	{
		SpawnTimer++;
		{
			if(SpawnTimer == TimeDelay && counter != totalenemies)
			{
				SpawnStage=1;
				if(SpawnStage==1)
				{
					counter++;
					Instantiate(EnemyPrefab, transform.position, transform.rotation);
					SpawnStage=2;
				}
			
				SpawnTimer=0;
			}
		}
	}
}
