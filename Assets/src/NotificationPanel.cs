/*
 * Controls one notice banner: text and an icon over a background panel, which flips into view
 * about x, flips out, and then resets itself. NotificationManager reads isActive and isAdded to
 * tell whether the panel is free, and CleanUp clears both flags once AnimateOut finishes.
 */
using UnityEngine;

public class NotificationPanel : MonoBehaviour {

    public Transform backgroundPanel;
    public Transform achievementIcon;
    public SpriteText descriptionText;

    private Vector3 originalScale;
    private float transitionTime = 0.3f;

    public bool isActive = false,
                isAdded = false;
    public int nID = 0,
                slot = 0;

    private void Awake()
    {
        RollDisplay.SetRenderOrder(descriptionText.gameObject, backgroundPanel.gameObject);
        RollDisplay.SetRenderOrder(achievementIcon.gameObject, backgroundPanel.gameObject);
        achievementIcon.renderer.enabled = false;

        if (RollDisplay.useBigUI)
        {
            achievementIcon.renderer.enabled = false;
            backgroundPanel.localScale = new Vector3(backgroundPanel.localScale.x, backgroundPanel.localScale.y * 1.03f, backgroundPanel.localScale.z);
            backgroundPanel.Translate(new Vector3(-13f, 0f, 0f));
            descriptionText.transform.Translate(new Vector3(-6f, 0f, 0f));
        }

        // Taken after the big-UI resize, so Flip and CleanUp work from the adjusted scale.
        originalScale = backgroundPanel.localScale;
    }

    private void Start()
    {
        if (RollDisplay.useBigUI)
        {
            descriptionText.SetCharacterSize(8.5f);
        }
    }

    public void Flip()
    {
        // Mirrors the background by negating its x scale; CleanUp restores the original.
        backgroundPanel.localScale = new Vector3(originalScale.x * -1, originalScale.y, originalScale.z);
    }

    public void AnimateIn()
    {
        gameObject.SetActive(true);
        // Rotates in from x = -90 over 0.3 s, ignoring the time scale so it also plays while the
        // game is paused.
        iTween.RotateFrom(gameObject, iTween.Hash(
            "name", "notification_" + nID,
            "x", -90f, "time", transitionTime, "easetype", iTween.EaseType.easeOutSine,
            "ignoretimescale", true
        ));
    }

    public void AnimateOut()
    {
        iTween.RotateTo(gameObject, iTween.Hash(
            "name", "notification_" + nID,
            "x", 90f, "time", transitionTime, "easetype", iTween.EaseType.easeInSine,
            "oncomplete", "CleanUp", "oncompletetarget", this.gameObject,
            "ignoretimescale", true
        ));
    }

    public void CleanUp()
    {
        // Clearing both flags makes the panel available to GetNextPanel again, and resetting x
        // rotation undoes the flip-out.
        isAdded = false;
        isActive = false;
        iTween.Stop(gameObject);
        backgroundPanel.localScale = originalScale;
        transform.localEulerAngles = new Vector3(0f, transform.localEulerAngles.y, transform.localEulerAngles.z);
        gameObject.SetActive(false);
    }

    public void SetText(string s)
    {
        descriptionText.Text = s;
    }
}
