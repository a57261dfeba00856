/*
 * Carousel over level cards. Next and Previous move the selection without wrapping and show only
 * the selected card, and LoadLevel opens that card's scene by name. Start takes the first card
 * without changing visibility.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Levels : MonoBehaviour {
    public List<LevelSelector> levels;
    private LevelSelector selectedLevel;
    // Start is called before the first frame update
    void Start() {
        // An empty list throws here.
        selectedLevel = levels[0];
    }

    public void Next() {
        var totalLevels = levels.Count;
        var index = levels.FindIndex(level => level == selectedLevel);
        // With three levels, Next at index 2 stays on index 2. A selection missing from the list
        // gives index -1, so Next moves to the first card.
        if (index < totalLevels - 1) { // is not the last level
            selectedLevel = levels[index + 1];
        }

        SelectLevel(selectedLevel);
    }
    
    public void Previous() {
        var index = levels.FindIndex(level => level == selectedLevel);
        Debug.Log(index);
        if (index > 0) {  // is not the first level
            selectedLevel = levels[index - 1];
        }

        SelectLevel(selectedLevel);
    }

    void SelectLevel(LevelSelector desiredLevel) {
        foreach (var level in levels) {
            level.gameObject.SetActive(level == desiredLevel);
        }
        
        desiredLevel.gameObject.SetActive(true);
    }

    public void LoadLevel() {
        SceneManager.LoadScene(selectedLevel.levelName);
    }
}
