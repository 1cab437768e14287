/*
 * Flashes a damage texture on this object's material. ShowHitObjectDamage picks the texture by
 * damage type and records the start time. Update derives a fade-in, hold and fade-out alpha from
 * the elapsed time, slides the image down while it shows, and deactivates it after all three
 * phases.
 */
using UnityEngine;

public class HudDamageScript : MonoBehaviour
{
    public enum DamageType
    {
        GENERIC_DAMAGE, CLAW_DAMAGE, SLASH_DAMAGE
    }

    public float fadeInTime;
    public float stayTime;
    public float fadeOutTime;

    float startTime;
    public Vector3 startScale;
    public Vector3 startPos;
    public Vector3 finalScale;
    public float slideDownTime;

    public Texture[] damageTextures;

    public void ShowHitObjectDamage(DamageType damageType)
    {
        if (gameObject.activeSelf)
        {
            return;
        }
        // The enum order is the array index, so damageTextures needs an entry for each of the
        // three types.
        renderer.material.mainTexture = damageTextures[(int)damageType];
        startTime = Time.time;
        gameObject.SetActive(true);
        transform.localScale = startScale;
        transform.localPosition = startPos;
    }

	// Update is called once per frame
	void Update () {
        float diffTime = (Time.time - startTime);
        float alpha = 0; 
        if (diffTime < fadeInTime)
        {
            alpha = diffTime / fadeInTime;
            preformSlideDown(diffTime);
        }
        else if (diffTime < stayTime + fadeInTime)
        {
            alpha = 1;
            preformSlideDown(diffTime);
        }
        else if (diffTime < fadeOutTime + stayTime + fadeInTime)
        {
            // E.g. fadeIn 0.2, stay 1, fadeOut 0.5 and diffTime 1.45 give 1 - 0.25/0.5 = 0.5.
            float remainingTimeRatio = 1 - ((diffTime -  (stayTime + fadeInTime)) / (fadeOutTime));
            preformSlideDown(diffTime);
            alpha = remainingTimeRatio;
        }
        else
        {
            gameObject.SetActive(false);
        }
        renderer.material.SetFloat("_MainTexAmt", alpha);
	}

    void preformSlideDown(float diffTime)
    {
        // pct is not clamped, so after slideDownTime the scale keeps moving past finalScale. The
        // position drops by the scale's growth in y; e.g. a y scale going from 1 to 1.2 lowers it
        // by 0.2.
        float pct = diffTime / slideDownTime;
        transform.localScale = startScale * (1-pct) + finalScale * pct;
        float offset = (transform.localScale - startScale).y;
        transform.localPosition = startPos - Vector3.up * offset;
    }
}
