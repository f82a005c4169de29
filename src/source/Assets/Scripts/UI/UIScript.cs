using UnityEngine;
using UnityEngine.UI;

public class UIScript : MonoBehaviour
{
    public Text timeText;
    public Text moneyText;

    // Shows the seconds left of the build phase and the player's money
    public void UpdateTime(int seconds)
    {
        timeText.text = seconds.ToString();
        moneyText.text = "$" + PlayerPrefs.GetInt("Money");
    }
}
