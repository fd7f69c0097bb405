/*
 * Trigger volume that removes characters leaving it and spawns police at spawn points inside it.
 * When a "CharacterHitPoint" collider exits, its whole character is destroyed, and
 * GameManager.copCount drops if that character is a sheriff. While a "CharacterSpawns" trigger
 * stays inside, a cop may spawn there, but at most once every six seconds. It never spawns at the
 * same spawn point twice in a row, and not at all once copCount reaches maxCops.
 */
using UnityEngine;
using System.Collections;

public class SpawnDestroyer : MonoBehaviour 
{
	private GameObject sheriffClone;
	private GameObject swatClone;

	public GameObject sheriffPrefab;
	public GameObject swatPrefab;

	public bool spawning;
	public Transform lastSpawnTransform;

	// Use this for initialization
	void Start () 
	{
		spawning = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnTriggerExit (Collider col)
	{

		if (col.gameObject.transform.tag == "CharacterHitPoint")
		{
			// Destroy takes effect at the end of the frame, so the CharacterHealth lookup below
			// still works.
			Destroy(col.gameObject.transform.root.gameObject);
				
				
			if(col.transform.root.GetComponent<CharacterHealth>() && col.transform.root.GetComponent<CharacterHealth>().isSheriff)
			{
				GameManager.copCount--;
			}
		}
	}

	void OnTriggerStay (Collider col)
	{
		if (col.transform.tag == "CharacterSpawns")
		{
			SpawnCop (col.transform);
		}
	}

	void SpawnCop (Transform spawnTransform)
	{

		if (!spawning && lastSpawnTransform != spawnTransform)
		{
			spawning = true;

			// The six-second cooldown starts even when the cop cap blocks the spawn.
			StartCoroutine(ResetSpawnCount ());

			if ( GameManager.copCount < GameManager.maxCops)
			{
				GameManager.copCount++;

				// Wanted levels below 4 spawn a sheriff; higher levels spawn SWAT.
				if (GameManager.wantedLevel < 4)
				{
					sheriffClone = Instantiate(sheriffPrefab, spawnTransform.position, Quaternion.identity) as GameObject;

				}
				else
				{
					swatClone = Instantiate(swatPrefab, spawnTransform.position, Quaternion.identity) as GameObject;
				}

				// The spawn point is recorded only after a real spawn.
				lastSpawnTransform = spawnTransform;
			}
		}



	}
	
	IEnumerator ResetSpawnCount ()
	{
		yield return new WaitForSeconds(6);
		spawning = false;
	}
}
