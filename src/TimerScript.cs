using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the puzzle's remaining time rounded to whole seconds.
/// </summary>
public class TimerScript : MonoBehaviour
{
    public Text timeText;
    public GameObject brain;

    private ShuffleScript ShuffleScript;

	// Use this for initialization
	void Start ()
	{
		ShuffleScript = brain.GetComponent<ShuffleScript>();
	}

	// Update is called once per frame
	void Update () {
        timeText.text = Mathf.Round(ShuffleScript.timeLeft).ToString();
	}
}
