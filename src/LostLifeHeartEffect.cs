/*
 * Redraws a row of hearts after a life is lost. Hearts below the remaining count are shown, the
 * one at that index plays the losing animation, and those above are hidden.
 */
using UnityEngine;
using System;

public class LostLifeHeartEffect : MonoBehaviour {
    public LostLifeHeart[] hearts;
    public GameObject parent;
    public void Show(int currentLifeCount,Action callback)
    {
        
        parent.SetActive(true);
        parent.transform.localPosition = new Vector3(0, 0, 0);
        ShowEffect(currentLifeCount, callback);
    }

    void ShowEffect(int currentLifeCount, Action callback)
    {
        for (int i = 0; i < hearts.Length;i++ )
        {
            // With a count of 2, hearts 0 and 1 show and heart 2 animates and runs the callback.
            // If the count is at least the array length, no heart animates and the callback never
            // runs.
            if(i == currentLifeCount)
            {
                hearts[i].ShowEffect(callback);
            }
            else if(i < currentLifeCount)
            {
                hearts[i].Show();
            }
            else if(i > currentLifeCount)
            {
                hearts[i].Hide();
            }
        }
    }
}
