/*
 * Drives a computer student in a race. After a start delay, it walks its NavMeshAgent to seven
 * notebooks in order and pauses ten seconds at each. It then heads for index 7 and wins if it
 * reaches Tutor Baldi before the player.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.AI;

public class StudentAIControlled : MonoBehaviour
{
	public void Start()
	{
		// The race waits for clip 9 to finish; -1 makes the first GoToNotebook pick index 0.
		startDelay = gameController.gcAudioClips[9].length;
		notebookId = -1;
	}

	// Update is called once per frame
	public void Update()
	{
		if (startDelay > 0f)
		{
			startDelay -= 1f * Time.deltaTime;
		}
		else if (startDelay <= 0f && hasStarted == false)
		{
			hasStarted = true;
			startDelay = 0f;
			GoToNotebook();
		}
		if (hasStarted == true)
		{
			if (studentAi.velocity.magnitude <= 1f)
			{
				// Collecting starts once the agent is nearly still within 10 units of its target;
				// returningToBaldi keeps the final leg from counting as a notebook.
				if ((transform.position - notebookTransforms[currentNotebookId].position).magnitude <= 10f && collectingNotebook == false && returningToBaldi == false)
				{
					collectingNotebook = true;
					nbCollectDelay = 10f;
					studentAi.speed = 0f;
				}
			}
			if (nbCollectDelay > 0f && collectingNotebook == true)
			{
				nbCollectDelay -= 1f * Time.deltaTime;
				return;
			}
			if (nbCollectDelay <= 0f && collectingNotebook == true)
			{
				CollectNotebook();
			}
		}
	}

	public void GoToNotebook()
	{
		// Indexes 0 to 6 are notebooks; after index 6 the target becomes 7 and the return flag is
		// set.
		if (notebookId < 6)
		{
			notebookId++;
		}
		else if (notebookId >= 6)
		{
			notebookId = 7;
			returningToBaldi = true;
		}
		// The int overload gives 0 or 1; the rounded speeds are 10 to 12 or 15 to 17.
		int pace = Mathf.RoundToInt(UnityEngine.Random.Range(0, 2));
		if (pace <= 0)
		{
			studentAi.speed = Mathf.RoundToInt(UnityEngine.Random.Range(10f, 12f));
		}
		else if (pace >= 1)
		{
			studentAi.speed = Mathf.RoundToInt(UnityEngine.Random.Range(15f, 17f));
		}
		currentNotebookId = notebookId;
		studentAi.SetDestination(notebookTransforms[notebookId].position);
	}

	public void CollectNotebook()
	{
		notebookTransforms[currentNotebookId].gameObject.SetActive(false);
		collectingNotebook = false;
		GoToNotebook();
		// The counter shows the id after GoToNotebook has advanced it, so collecting index 0 shows
		// 1/7 and index 6 shows 7/7.
		gameController.studentRaceObjects[1].GetComponent<TMP_Text>().text = currentNotebookId.ToString() + "/7";
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.transform.name == "Tutor Baldi" && returningToBaldi == true)
		{
			studentAi.speed = 0f;
			// If the player reached Baldi first, the AI only stops.
			if (gameController.baldiTutor.playerReachedBaldi)
			{
				aiStudentWon = false;
				return;
			}
			aiStudentWon = true;
			gameController.StartCoroutine(gameController.StudentRaceOutro(false));
		}
	}

	public GameController gameController;

	public Transform[] notebookTransforms;

	public NavMeshAgent studentAi;

	public float startDelay;

	public float nbCollectDelay;

	public bool hasStarted;

	public int currentNotebookId;

	private int notebookId;

	public bool collectingNotebook;

	public bool returningToBaldi;

	public bool aiStudentWon;
}
