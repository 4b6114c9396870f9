/*
 * Bobs a tutorial arrow: Start picks a local target from the arrow's direction, and iTween
 * ping-pongs the object between its start position and that target.
 */
using UnityEngine;

public class AutoArrow : MonoBehaviour {
	public ArrowDirection direction;

	void Start () {
		Vector3 pos = transform.localPosition;
		switch (direction)
		{
		case ArrowDirection.TopLeft:
			// E.g. a TopLeft arrow at local (100, 50) bobs toward (125, 24); z is always set to 0.
			Bounce(new Vector3(pos.x + 25, pos.y - 26, 0));
			break;
		case ArrowDirection.TopRight:
			Bounce(new Vector3(pos.x - 20, pos.y - 25, 0));
			break;
		case ArrowDirection.BottomLeft:
			Bounce(new Vector3(pos.x + 20, pos.y + 13, 0));
			break;
		case ArrowDirection.BottomRight:
			Bounce(new Vector3(pos.x - 25, pos.y + 20, 0));
			break;
		}
	}

	void Bounce (Vector3 target)
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", target, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
	}

	void Update () {
	}
}
