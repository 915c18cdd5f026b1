/*
 * Each frame, sets a Text's anchored x to half its width and keeps y, so a width of 200 gives x =
 * 100.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Text))]
public class MyAnchorText : MonoBehaviour
{
    Text myText;
    void Start()
    {
        myText = GetComponent<Text>();
    }

    void Update()
    {
        Vector2 anchorPos = myText.rectTransform.anchoredPosition;
        anchorPos.x = myText.rectTransform.sizeDelta.x / 2;
        myText.rectTransform.anchoredPosition = anchorPos;
    }
}
