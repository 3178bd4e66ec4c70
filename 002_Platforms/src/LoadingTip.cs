/*
 * Fills the loading screen spawned by LoadingScreenManager. Start picks one of seven outcomes at
 * random: six play a looping sprite animation with a random tip, and the seventh switches to a red
 * null screen with its own text, a beep and slowed music. nullLoading records that choice so
 * LoadingScreenManager can pick a wait time. moveBg, set by that manager right after spawning,
 * makes Update scroll the background. Timing here uses unscaled or real time, since the manager
 * sets time scale to 0 while this screen shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LoadingTip : MonoBehaviour
{
    public TMP_Text loadingText;
    public TMP_Text loadingTipText;
    public RawImage loadingImage;
    public Sprite[] loadingSprites0;
    public Sprite[] loadingSprites1;
    public Sprite[] loadingSprites2;
    public Sprite[] loadingSprites3;
    public Sprite[] loadingSprites4;
    public Sprite[] loadingSprites5;
    public bool moveBg;
    private int selectedTip;
    private int selectedAnimation;
    private float xValue;
    private float yValue;
    public RawImage backgroundImage;
    public Texture2D nullTexture;
    public Sprite nullSprite;
    public AudioSource loadingAudio;
    public AudioSource nullAudio;
    public AudioClip[] nullBeeps;
    public string[] loadingTips;
    /// <summary>
    /// Set true only by Null; LoadingScreenManager reads it after its short wait.
    /// </summary>
    public bool nullLoading;
    public void Start()
    {
        // Rich-text tags give each letter of the word its own color, fading from yellow to blue.
        loadingText.text =
            "<color=#FDFD01>L" +
            "<color=#DDDD21>O" +
            "<color=#AEAE50>A" +
            "<color=#8E8E70>D" +
            "<color=#696995>I" +
            "<color=#5151AD>N" +
            "<color=#0D0DF1>G</color>" +
            " <color=blue>SOME FUN!</color>";

        // Integer Random.Range excludes the top bound, so the result is 0 to 6. Values 0 to 5 pick
        // a sprite set, and 6, one chance in seven, gives the null screen.
        this.selectedAnimation = UnityEngine.Random.Range(0, 7);
        // The loading clip plays on both paths; Null later lowers its pitch instead of stopping
        // it.
        this.loadingAudio.Play();
        if (this.selectedAnimation < 6)
        {
            StartCoroutine(LoadingAnimation());
            ShowRandomTip();
        } else if (this.selectedAnimation >= 6)
        {
            Null();
        }
    }

    public void Update()
    {
        if (moveBg == true)
        {
            // Unscaled delta time keeps the scroll moving while time scale is 0. The UV offset
            // moves half a texture per second in x and minus half in y, so after 2 s the rect
            // starts at (1, -1).
            xValue += 0.5f * Time.unscaledDeltaTime;
            yValue -= 0.5f * Time.unscaledDeltaTime;
            backgroundImage.uvRect = new Rect(xValue, yValue, backgroundImage.uvRect.width, backgroundImage.uvRect.height);
        }
    }

    public void ShowRandomTip()
    {
        // The upper bound is exclusive, so every entry can be chosen; an empty array leaves no
        // valid index.
        this.selectedTip = UnityEngine.Random.Range(0, loadingTips.Length);
        this.loadingTipText.text = loadingTips[this.selectedTip].ToString();
    }

    public void Null()
    {
        this.nullLoading = true;
        this.loadingText.text =
            "<color=#FDFD01>N" +
            "<color=#DDDD21>U" +
            "<color=#AEAE50>L" +
            "<color=#8E8E70>L" +
            "<color=#696995> N" +
            "<color=#5151AD>U" +
            "<color=#0D0DF1>L</color>" +
            "<color=blue>L</color>";
        // Range(0, 3) yields 0, 1 or 2, one red message each.
        int nullTip = UnityEngine.Random.Range(0, 3);
        if (nullTip == 0)
        {
            this.loadingTipText.text = "<color=red>NULL NULL NULL NULL NULL NULL NULL NULL NULL</color>";
        } else if (nullTip == 1)
        {
            this.loadingTipText.text = "<color=red>NULL'S IN THE MAZE NULL'S IN THE MAZE NULL'S IN THE MAZE</color>";
        } else if (nullTip >= 2)
        {
            this.loadingTipText.text = "<color=red>FIND NULL 9999999 FIND NULL FIND NULL 9999999 FIND NULL</color>";
        }
        this.backgroundImage.texture = nullTexture;
        this.backgroundImage.color = Color.red;
        // LoadingAnimation is never started on this path, so the null sprite stays in place of an
        // animation frame.
        this.loadingImage.texture = nullSprite.texture;
        int beep = UnityEngine.Random.Range(0, nullBeeps.Length);
        this.nullAudio.PlayOneShot(nullBeeps[beep]);
        // A pitch between 0.25 and 0.4 plays the loading clip at roughly a quarter to under half
        // speed.
        this.loadingAudio.pitch = UnityEngine.Random.Range(0.25f, 0.4f);
    }

    public IEnumerator LoadingAnimation()
    {
        // Frame 0 of the chosen set shows at once. The last branch covers set 5, the highest value
        // that reaches this method.
        if (this.selectedAnimation == 0)
        {
            this.loadingImage.texture = this.loadingSprites0[0].texture;
        } else if (this.selectedAnimation == 1)
        {
            this.loadingImage.texture = this.loadingSprites1[0].texture;
        } else if (this.selectedAnimation == 2)
        {
            this.loadingImage.texture = this.loadingSprites2[0].texture;
        } else if (this.selectedAnimation == 3)
        {
            this.loadingImage.texture = this.loadingSprites3[0].texture;
        } else if (this.selectedAnimation == 4)
        {
            this.loadingImage.texture = this.loadingSprites4[0].texture;
        } else if (this.selectedAnimation >= 5)
        {
            this.loadingImage.texture = this.loadingSprites5[0].texture;
        }
        // Frames 1 to 11 follow in 0.1 s real-time steps, so each set needs at least 12 sprites.
        for (int animSpriteId = 1; animSpriteId <= 11; animSpriteId++)
        {
            yield return new WaitForSecondsRealtime(0.1f);
            if (this.selectedAnimation == 0)
            {
                this.loadingImage.texture = this.loadingSprites0[animSpriteId].texture;
            } else if (this.selectedAnimation == 1)
            {
                this.loadingImage.texture = this.loadingSprites1[animSpriteId].texture;
            } else if (this.selectedAnimation == 2)
            {
                this.loadingImage.texture = this.loadingSprites2[animSpriteId].texture;
            } else if (this.selectedAnimation == 3)
            {
                this.loadingImage.texture = this.loadingSprites3[animSpriteId].texture;
            } else if (this.selectedAnimation == 4)
            {
                this.loadingImage.texture = this.loadingSprites4[animSpriteId].texture;
            } else if (this.selectedAnimation >= 5)
            {
                this.loadingImage.texture = this.loadingSprites5[animSpriteId].texture;
            }
        }
        // The last frame shows after frame 11; with exactly 12 sprites this repeats frame 11.
        if (this.selectedAnimation == 0)
        {
            this.loadingImage.texture = this.loadingSprites0[this.loadingSprites0.Length - 1].texture;
        } else if (this.selectedAnimation == 1)
        {
            this.loadingImage.texture = this.loadingSprites1[this.loadingSprites1.Length - 1].texture;
        } else if (this.selectedAnimation == 2)
        {
            this.loadingImage.texture = this.loadingSprites2[this.loadingSprites2.Length - 1].texture;
        } else if (this.selectedAnimation == 3)
        {
            this.loadingImage.texture = this.loadingSprites3[this.loadingSprites3.Length - 1].texture;
        } else if (this.selectedAnimation == 4)
        {
            this.loadingImage.texture = this.loadingSprites4[this.loadingSprites4.Length - 1].texture;
        } else if (this.selectedAnimation >= 5)
        {
            this.loadingImage.texture = this.loadingSprites5[this.loadingSprites5.Length - 1].texture;
        }
        // After one more 0.1 s, the method starts a fresh copy of itself and this one ends. The
        // cycle of about 1.2 s therefore repeats until the object is destroyed or disabled.
        yield return new WaitForSecondsRealtime(0.1f);
        StartCoroutine(LoadingAnimation());
    }
}
