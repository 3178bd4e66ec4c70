/*
 * Shows the tutor character either as a 2D sprite or as a customizable 3D model, and plays its
 * sounds and animations on request. Start fetches the profile holder by object name, and a moment
 * later CheckIf2DMode reads the 2D flag from the game controller and, if one is set, from the
 * ending. The ending's flag is applied last, so it decides the mode when both references are set.
 * Only the 3D path applies the saved outfit and turns the billboard on.
 */
using System.Collections;
using UnityEngine;

public class TutorBaldi : MonoBehaviour
{
	public Animator tutorAnimator;                          //Keeps track of Tutor Baldi's animations
	public AudioSource tutorAudio;                          //Audio component on the model

	public MeshRenderer[] tutorRenderers;                   //Renderers on the 3D model
	public int[] tutorValues;                               //Stat values of the 3D model
	public Material[] tutorColorMats;                       //Mesh material array for color changing
	public GameObject[] tutorShirtDecals;                   //Decals on the Tutor's shirt

	public GameController gameController;                   //Reference to the GC
	public Billboard billboard;                             //Billboard - should only be active in 3D mode            
	public GameObject[] tutor3dModel;                       //3D model GameObjects
	public GameObject tutor2dSprite;                        //2D model GameObject
	public bool playerReachedBaldi;                         //Did the player trigger the ending?
	public Ending ending;                                   //Playing in Ending Mode?

	private PlayerDataManager playerDataMan;                //User's Profile Stats

	public void Start()
	{
		// If no object named PlayerDataManager exists, this line fails with a null reference.
		playerDataMan = GameObject.Find("PlayerDataManager").GetComponent<PlayerDataManager>();
		// Invoke finds the method by its name string, so renaming CheckIf2DMode stops this call
		// from running.
		Invoke("CheckIf2DMode", 0.01f);
	}

	/// <summary>
	/// Copies the four saved outfit values into tutorValues, which must hold at least four entries,
	/// and uses the three colors as indices into tutorColorMats. The renderer array is split by
	/// fixed indices: with 13 renderers the shirt gets 0 to 6, the pants 7 to 10, and the eyes 11
	/// and 12. A decal value of -1 means none, and this method only switches decals on.
	/// </summary>
	public void CustomizeTutorBaldi()     //Customizes Tutor Baldi's outfit
	{
		tutorValues[0] = playerDataMan.playerData.baldiShirtColor;
		tutorValues[1] = playerDataMan.playerData.baldiPantsColor;
		tutorValues[2] = playerDataMan.playerData.baldiEyeColor;
		tutorValues[3] = playerDataMan.playerData.baldiActiveDecal;

		//Sets the shirt material in each mesh renderer
		for (int i = 0; i < tutorRenderers.Length - 6; i++)
			tutorRenderers[i].material = tutorColorMats[tutorValues[0]];

		//Sets the pants material in each mesh renderer
		for (int i = 7; i < tutorRenderers.Length - 2; i++)
			tutorRenderers[i].material = tutorColorMats[tutorValues[1]];

		//Sets the eye material in each mesh renderer
		for (int i = 11; i < tutorRenderers.Length; i++)
			tutorRenderers[i].material = tutorColorMats[tutorValues[2]];

		//Activates a shirt decal if it is equipped
		if (tutorValues[3] != -1)
			tutorShirtDecals[tutorValues[3]].SetActive(true);
	}

	/// <summary>
	/// Only X and Z follow the given point, so the model keeps its own height.
	/// </summary>
	public void UpdatePosition(Vector3 newLocation)     //Sets's Tutor Baldi position to curve's
	{
		transform.position = new Vector3(newLocation.x, transform.position.y, newLocation.z);
	}

	/// <summary>
	/// Playing idle first and waiting 0.03 s lets the requested state start cleanly. The closing
	/// StopAllCoroutines ends every coroutine on this component, including any other animation
	/// request still waiting; in 2D mode nothing plays.
	/// </summary>
	public IEnumerator TriggerAnimation(string animName)
	{
		if (!gameController.in2dMode)
		{
			tutorAnimator.Play("TutorBaldiIdle");           //Plays idle for a frame to clear out some crossfade clamping
			yield return new WaitForSeconds(0.03f);
			tutorAnimator.Play(animName);
		}
		StopAllCoroutines();
	}

	public void PlayAudio(AudioClip sound)
	{
		tutorAudio.PlayOneShot(sound);
	}

	public void CheckIf2DMode()
	{
		//Go in 2D mode
		if (gameController != null)
		{
			if (gameController.in2dMode)
			{
				for (int i = 0; i < tutor3dModel.Length; i++)
					tutor3dModel[i].SetActive(false);
				tutor2dSprite.SetActive(true);
				billboard.enabled = false;
			}
			else
			{
				for (int i = 0; i < tutor3dModel.Length; i++)
					tutor3dModel[i].SetActive(true);
				tutor2dSprite.SetActive(false);
				CustomizeTutorBaldi();
				billboard.enabled = true;
			}
		}

		if (ending != null)
		{
			if (ending.ending2dMode)
			{
				for (int i = 0; i < tutor3dModel.Length; i++)
					tutor3dModel[i].SetActive(false);
				tutor2dSprite.SetActive(true);
				billboard.enabled = false;
			}
			else
			{
				for (int i = 0; i < tutor3dModel.Length; i++)
					tutor3dModel[i].SetActive(true);
				tutor2dSprite.SetActive(false);
				CustomizeTutorBaldi();
				billboard.enabled = true;
			}
		}
	}
}
