/*
 * A UIButton subclass that adds no members, so it behaves exactly like UIButton.
 */
using UnityEngine;

public class UITweenButton : UIButton
{
	
}
