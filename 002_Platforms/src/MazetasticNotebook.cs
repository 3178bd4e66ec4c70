/*
 * Each notebook picks one random sprite for both renderers, finds the player and the manager by
 * tag after a short delay, and adds itself to the manager's notebooks and notebookDistances lists.
 * LateUpdate keeps playerDistance current for GetClosestNotebook. A player touch reports the
 * pickup and takes the notebook out of both lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class MazetasticNotebook : MonoBehaviour
{
    public SpriteRenderer[] notebookRender;
    public Sprite[] notebookColors;
    bool hasBeenCollected;
    public int playerDistance;
    /// <summary>
    /// Pickups are ignored for the first second after spawn. Counting stops at 2, since only the 1
    /// s threshold is read.
    /// </summary>
    float timeInLevel;
    Transform playerTransform;
    MazetasticManager mazetasticMan;

    // Start is called before the first frame update
    public void Start()
    {
        RandomizeColor();
        Invoke("FindPlayer", 0.01f);
    }

    // Update is called once per frame
    public void Update()
    {
        if (timeInLevel < 2f)
        {
            timeInLevel += 1f * Time.deltaTime;
        }
    }

    public void FindPlayer()
    {
        playerTransform = GameObject.FindWithTag("Player").transform;
        mazetasticMan = GameObject.FindWithTag("GameController").GetComponent<MazetasticManager>();
        Invoke("AddThisNotebook", 0.01f);
    }

    private void AddThisNotebook()
    {
        mazetasticMan.notebooks.Add(this);
        mazetasticMan.notebookDistances.Add(playerDistance);
    }

    public void LateUpdate()
    {
        if (playerTransform != null)
        {
            // Rounded to whole units, so 12.6 becomes 13.
            playerDistance = Mathf.RoundToInt(Vector3.Distance(transform.position, playerTransform.position));
        }
    }

    public void RandomizeColor()
    {
        int randomizer = Random.Range(0, notebookColors.Length);
        notebookRender[0].sprite = notebookColors[randomizer];
        notebookRender[1].sprite = notebookColors[randomizer];
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && transform.tag == "Notebook" && !hasBeenCollected && timeInLevel >= 1f)
        {
            hasBeenCollected = true;

            if (mazetasticMan == null)
            {
                mazetasticMan = GameObject.FindWithTag("GameController").GetComponent<MazetasticManager>();
            }

            mazetasticMan.CollectNotebook();
            // Removing by index must come before Remove, because IndexOf needs this notebook still
            // in the list.
            mazetasticMan.notebookDistances.RemoveAt(mazetasticMan.notebooks.IndexOf(this));
            mazetasticMan.notebooks.Remove(this);

            this.gameObject.SetActive(false);
        }
    }
}
