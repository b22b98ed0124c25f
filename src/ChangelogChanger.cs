/*
 * Pages through paired date and text labels, showing only the pair at the current index; back and
 * forward stop at the first and last entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangelogChanger : MonoBehaviour
{
    public Text[] dates;
    public Text[] texts;
    int textNumber;

    void Start()
    {
        // Start only enables pair zero and disables none of the others.
        dates[textNumber].enabled = true;
        texts[textNumber].enabled = true;
    }
    public void OnBack()
    {
        if (textNumber > 0)
        {
            dates[textNumber].enabled = false;
            texts[textNumber].enabled = false;
            dates[--textNumber].enabled = true;
            texts[textNumber].enabled = true;
        }
    }
    public void OnForward()
    {
        // The bound comes from dates alone, so texts needs at least as many entries as dates.
        if (textNumber < dates.Length - 1)
        {
            dates[textNumber].enabled = false;
            texts[textNumber].enabled = false;
            dates[++textNumber].enabled = true;
            texts[textNumber].enabled = true;
        }
    }

}
