/*
 * Shows a room-cleared message: Type fades the secondary text in over 0.15 s, triggers the
 * animator, plays a sound and starts a typewriter reveal; Clean fades the text out. The
 * CanvasGroup is fetched on first use, and the last tween is stopped before a new one starts so
 * fades do not overlap.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using PrimeTween;

public class Typewriter : MonoBehaviour
{
    [SerializeField] private float textdelay;
    [SerializeField] private float delay;
    [SerializeField] private string fullText;
    [SerializeField] private string secondaryText;
    [SerializeField] private Animator m_animator;
    [SerializeField] private TextMeshProUGUI TMpro;
    [SerializeField] private TextMeshProUGUI TMpro2;
    CanvasGroup canvasGroup_TMpro2;
    private Tween cleanTween;

    private string currentText = "";

    public void Type()
    {
        if (!canvasGroup_TMpro2)
        {
            canvasGroup_TMpro2 = TMpro2.GetComponent<CanvasGroup>();
        }
        cleanTween.Stop();
        cleanTween = Tween.Alpha(canvasGroup_TMpro2, 1f, 0.15f);
        StartCoroutine(ShowText());
        m_animator.SetTrigger("Cleared");
        SoundManager.PlaySound("roomCleared", 1, true);
    }

    public void Clean()
    {
        if (!canvasGroup_TMpro2)
        {
            canvasGroup_TMpro2 = TMpro2.GetComponent<CanvasGroup>();
        }
        cleanTween.Stop();
        cleanTween = Tween.Alpha(canvasGroup_TMpro2, 0f, 0.15f);
    }

    public void CleanTextOnly()
    {
        TMpro2.SetText(string.Empty);
    }

    IEnumerator ShowText()
    {
        yield return new WaitForSeconds(textdelay);
        // Runs Length + 1 times to show every prefix from empty to full, with the newest character
        // in enlarged yellow; for "GO" at i = 2 this gives
        // "G<color=yellow><size=125%>O</size></color>".
        for (int i = 0; i < secondaryText.Length + 1; i++)
        {
            SoundManager.PlaySound("type", 1, true);
            currentText = secondaryText.Substring(0, i);
            if(currentText.Length > 0)
            {
                currentText = currentText.Insert(currentText.Length - 1, "<color=yellow><size=125%>") + "</size></color>";
            }
            TMpro2.text = currentText;
            yield return new WaitForSeconds(delay);
        }
        // The final assignment drops the highlight from the last character.
        TMpro2.text = secondaryText;
    }
}
