/*
 * Fades a background sprite up to targetAlpha over fadeTime while turning the director's audio
 * volumes down by the same fraction. After a further blackStayTime seconds it records
 * end-of-gameplay stats and loads level 1.
 */
using UnityEngine;

public class GameOverPanelScript : MonoBehaviour {
    public DirectorScript director;
    public LevelLoadingScript levelLoadingScript;
    public UISprite background;
    public UIWidget[] widgets;
    public float targetAlpha;
    public bool fadingIn;
    public float fadeTime;
    public float blackStayTime;
    float fadeTimeRemaining;
    float accumTime;

    public void ShowSelf(bool show)
    {
        fadeTimeRemaining = fadeTime;
        fadingIn = show;
        gameObject.SetActive(true);
    }

	// Update is called once per frame
	void Update () {
        fadeTimeRemaining -= Time.deltaTime;
        float alpha = 1;
        
        if (fadeTimeRemaining > 0)
        {
            // E.g. fadeTime 2 with 0.5 left gives alpha 0.75 * targetAlpha and volume 0.25.
            alpha = ((1 - (fadeTimeRemaining / fadeTime)) * targetAlpha);
            director.SetAudioSourceVolumes(fadeTimeRemaining/fadeTime);
        }
        else
        {
            alpha = targetAlpha;
            // accumTime only counts frames after the fade has finished.
            accumTime += Time.deltaTime;
            if (accumTime > blackStayTime)
            {
                levelLoadingScript.SetEndOfGameplayStats(director, 1);
                levelLoadingScript.LoadLevel(1);
            }
        }

        background.alpha = alpha;
	}
}
