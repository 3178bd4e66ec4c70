/*
 * Edits and stores the look of the customizer model. bcValues holds the shirt, pants and eye
 * material indexes at 0 to 2 and the shirt decal at 3. The Change methods recolor renderer ranges
 * or cycle the decal. SaveBcAppearance writes bcValues to player data and saves it, and
 * LoadBcAppearance reads it back and reapplies every part.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MainMenuBaldiCustomizer : MonoBehaviour
{
    public MeshRenderer[] bcRenderers;
    public Material[] bcColorMats;
    public int[] bcValues;
    public GameObject[] bcShirtDecals;
    public TMP_Text bcDecalText;
    public Image bcDecalImage;
    public Sprite[] bcDecalSprites;
    public PlayerDataManager playerDataMan;
    public void Start()
    {
        playerDataMan.LoadPlayerData();
    }
    public void ChangeBaldiShirt(int colorId)
    {
        // Renderer ranges depend on the array length: with 13 renderers, the shirt covers 0 to 6,
        // the pants 7 to 10 and the eyes 11 to 12.
        for (int i = 0; i < bcRenderers.Length - 6; i++)
        {
            bcValues[0] = colorId;
            bcRenderers[i].material = bcColorMats[bcValues[0]];
        }
    }

    public void ChangeBaldiPants(int colorId)
    {
        for (int i = 7; i < bcRenderers.Length - 2; i++)
        {
            bcValues[1] = colorId;
            bcRenderers[i].material = bcColorMats[bcValues[1]];
        }
    }

    public void ChangeBaldiEyes(int colorId)
    {
        for (int i = 11; i < bcRenderers.Length; i++)
        {
            bcValues[2] = colorId;
            bcRenderers[i].material = bcColorMats[bcValues[2]];
        }
    }

    public void ChangeBaldiShirtDecal()
    {
        // The decal cycles -1, 0, ..., 6 and back to -1, where -1 shows no decal. The sprite index
        // is value + 1, so bcDecalSprites needs 8 entries and bcShirtDecals at least 7.
        if (bcValues[3] < 6)
        {
            bcValues[3] += 1;
            this.bcDecalText.text = bcValues[3].ToString();
            for (int i = 0; i < bcShirtDecals.Length; i++)
            {
                bcShirtDecals[i].SetActive(false);
            }
            bcShirtDecals[bcValues[3]].SetActive(true);
            this.bcDecalImage.sprite = bcDecalSprites[bcValues[3] + 1];
        } else
        {
            bcValues[3] = -1;
            this.bcDecalText.text = "-1";
            for (int i = 0; i < bcShirtDecals.Length; i++)
            {
                bcShirtDecals[i].SetActive(false);
            }
            this.bcDecalImage.sprite = bcDecalSprites[0];
        }
    }
    public void SaveBcAppearance()
    {
        playerDataMan.playerData.baldiShirtColor = bcValues[0];
        playerDataMan.playerData.baldiPantsColor = bcValues[1];
        playerDataMan.playerData.baldiEyeColor = bcValues[2];
        playerDataMan.playerData.baldiActiveDecal = bcValues[3];
        playerDataMan.SavePlayerData();
    }
    public void LoadBcAppearance()
    {
        bcValues[0] = playerDataMan.playerData.baldiShirtColor;
        bcValues[1] = playerDataMan.playerData.baldiPantsColor;
        bcValues[2] = playerDataMan.playerData.baldiEyeColor;
        bcValues[3] = playerDataMan.playerData.baldiActiveDecal;
        bcDecalText.text = bcValues[3].ToString();
        // A stored decal of -1 maps to sprite 0, the same image ChangeBaldiShirtDecal uses when no
        // decal is shown.
        bcDecalImage.sprite = this.bcDecalSprites[bcValues[3] + 1];
        for (int i = 0; i < bcRenderers.Length - 6; i++)
        {
            bcRenderers[i].material = bcColorMats[bcValues[0]];
        }
        for (int i = 7; i < bcRenderers.Length - 2; i++)
        {
            bcRenderers[i].material = bcColorMats[bcValues[1]];
        }
        for (int i = 11; i < bcRenderers.Length; i++)
        {
            bcRenderers[i].material = bcColorMats[bcValues[2]];
        }
        for (int i = 0; i < bcShirtDecals.Length; i++)
        {
            bcShirtDecals[i].SetActive(false);
        }
        // Every decal is hidden first, so only the stored one, if any, ends up shown.
        if (bcValues[3] != -1)
        {
            bcShirtDecals[bcValues[3]].SetActive(true);
        }
    }
}
