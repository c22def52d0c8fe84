// Stand-in for the UniRate rating plug-in (global UniRate) as FinishUI calls it: ShowPrompt is counted and
// logged; no prompt appears. Reset on Host.Resetting.
using UnityEngine;

public class UniRate
{
    static UniRate instance;
    static UniRate() { Host.Resetting += () => instance = null; }
    public static UniRate Instance => instance ??= new UniRate();

    public string RatingAndroidURL = "";
    /// <summary>Host: how many times the rating prompt was asked for.</summary>
    public int promptsShown;

    public void ShowPrompt()
    {
        promptsShown++;
        Debug.Log("UniRate: rating prompt");
    }
}
