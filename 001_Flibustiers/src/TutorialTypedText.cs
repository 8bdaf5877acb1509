/*
 * Reveals localized or raw text one character at a time. Setting TypedMessage stops any running
 * typing and restarts the coroutine, which moves a colour tag one character further every 0.02
 * seconds. SkipTextAnimation shows the whole text at once, and Message sets the text directly with
 * no animation.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialTypedText : MonoBehaviour
{
    public string localeId
    {
        set
        {
            TypedMessage = I2.Loc.ScriptLocalization.Get(value);
        }
    }

	public string TypedMessage
	{
		set {
			typedText = value;
			totalCount = typedText.Length;
			currentPosition = 0;

			StopCoroutine("TypeText");
			StartCoroutine("TypeText");
		}
	}

	public string Message
	{
		set {
            text.text = value;
		}
	}
	
	void Awake ()
	{
		if (text == null) {
			text = GetComponent<Text>();
		}
	}
	
	private IEnumerator TypeText ()
	{
        while (gameObject && currentPosition <= totalCount) {
			// The untyped remainder is wrapped in a transparent colour so the full text keeps its
			// layout while it is typed. For "Hi", positions 0, 1 and 2 give three steps, and the
			// last one ends with an empty tag.
			text.text = typedText.Insert (currentPosition++, "<color=#ffffff00>") + "</color>";

            yield return new WaitForSeconds(typeSpeed);
        }
	}

	public void SkipTextAnimation()
	{
		// Stops the typing and shows the plain text, unless typing has already reached the end.
		if (currentPosition < totalCount) {
			StopCoroutine("TypeText");
			text.text = typedText;
		}
	}

    string typedText = string.Empty;
    float typeSpeed = 0.02f;
	int currentPosition;
	int totalCount;

    [SerializeField]
    Text text;
}
