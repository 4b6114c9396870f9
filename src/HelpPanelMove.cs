/*
 * Turns a drag on the help page into a page turn: on release, a positive last horizontal delta
 * calls the left arrow handler, and anything else, including a tap with no drag, calls the right
 * one.
 */
using UnityEngine;

public class HelpPanelMove : MonoBehaviour 
{

    public HelpPanel helpPanel;

    private Vector2 movedelta = Vector2.zero;

    private void OnPress(bool pressed)
    {
        if(!pressed)
        {
            if (movedelta.x > 0)
            {
                helpPanel.OnLeftButtonClick();
            }
            else
            {
                helpPanel.OnRightButtonClick();
            }
        }
        else
        {
            movedelta = Vector2.zero;
        }
    }

    private void OnDrag(Vector2 delta)
    {
        // Keeps only the latest drag delta, not the total of the drag.
        movedelta = delta;
    }

}
