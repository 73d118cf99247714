/*
 * Shows a text message with a background and hides it after a delay. Each Popup stops any pending
 * close coroutine before starting a new one, so a new message always stays up for its full time
 * and is not closed by an older timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextPopup : MonoBehaviour
{
    public Image BackGround;
    public Text textComponent;

    public IEnumerator CloserCoroutine;
    public void Popup(string text, float LingerTime = 1f)
    {
        BackGround.enabled = textComponent.enabled = true;

        textComponent.text = text;

        if (CloserCoroutine != null)
        {
            StopCoroutine(CloserCoroutine);
        }
        CloserCoroutine = CloseAfter(LingerTime);
        StartCoroutine(CloserCoroutine);
    }

    public void Close()
    {
        BackGround.enabled = textComponent.enabled = false;
    }

    public IEnumerator CloseAfter(float seconds)
    {
        // Real time ignores Time.timeScale, so the popup still closes while the game is paused.
        yield return new WaitForSecondsRealtime(seconds);
        Close();
    }
}
