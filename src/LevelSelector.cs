/*
 * Data for one level card. Start copies the inspector's title, attempt count, best time and
 * picture into the card's UI elements, and Levels uses levelName as the scene to load.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LevelSelector : MonoBehaviour {
    public string levelName;
    public string title;
    public int attempts;
    public float bestTime;
    public Sprite levelPicture;

    public Text titleUI;
    public Image levelPictureUI;
    public Text attemptsUI;
    public Text bestTimeUI;
    // Start is called before the first frame update
    void Start()
    {
        titleUI.text = title;
        attemptsUI.text = attempts.ToString();
        bestTimeUI.text = bestTime.ToString();
        levelPictureUI.sprite = levelPicture;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
