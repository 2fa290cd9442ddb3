// Stand-in for the EasyTween UI package: opens and closes a panel over a set duration.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    // the object shown and hidden; this object when unset
    public GameObject panel;
    public float duration = 1f;
    public bool unscaledTime;

    bool opened;
    bool animating;
    float startTime;

    GameObject Panel { get { return panel ? panel : gameObject; } }
    float Now { get { return unscaledTime ? Time.unscaledTime : Time.time; } }

    // each call turns the animation round: a hidden (or closing) panel opens, a shown one closes
    public void OpenCloseObjectAnimation()
    {
        GameObject target = Panel;
        opened = !(target.activeSelf && (opened || !animating));
        if (opened) target.SetActive(true);

        animating = true;
        startTime = Now;
        if (duration <= 0f) Finish();
        else Show(0f);
    }

    public void SetAnimatioDuration(float seconds)
    {
        duration = seconds;
    }

    public void SetUnscaledTimeAnimation(bool unscaled)
    {
        unscaledTime = unscaled;
    }

    void Update()
    {
        if (!animating) return;
        float t = (Now - startTime) / duration;
        if (t >= 1f) Finish();
        else Show(t);
    }

    void Finish()
    {
        animating = false;
        Show(1f);
        if (!opened) Panel.SetActive(false);
    }

    // the panel's canvas group fades in while opening and out while closing
    void Show(float t)
    {
        CanvasGroup group = Panel.GetComponent<CanvasGroup>();
        if (group) group.alpha = opened ? t : 1f - t;
    }
}
