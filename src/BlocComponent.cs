using UnityEngine;

public class BlocComponent : MonoBehaviour {

	/// <value>The transform corresponding to the conveyor plan of the bloc</value>
	private Transform myTransform;

	/// <value>Left border of the bloc on the conveyor plan relative to global coordinates</value>
	private float leftGlobalBorder;
	/// <value>Right border of the bloc on the conveyor plan relative to global coordinates</value>
	private float rightGlobalBorder;

	/// <value>Width in pixels of the bloc</value>
	private int blocWidth;

	public Transform BlocRoot {
		get {
			return myTransform;
		}
	}

	public float LeftBorder {
		get {
			return leftGlobalBorder;
		}
	}

	public float RightBorder {
		get {
			return rightGlobalBorder;
		}
	}

	public int Width {
		get {
			return blocWidth;
		}
	}

	/// <summary>
	/// Call before reading borders: the infinite starting values are replaced here once width and
	/// borders are updated.
	/// </summary>
	public void init() {
		myTransform = transform;
		leftGlobalBorder = Mathf.Infinity;
		rightGlobalBorder = -Mathf.Infinity;
		// Width must be set before borders, which use it.
		updateBlocWidth();
		updateBlocBorders();
	}

	public override string ToString () {
		return "BlocParameters\nTransform : "+myTransform+"\nSize : ("+blocWidth+")\nPosition : ("+myTransform.position.x+", "+myTransform.position.y+")";
	}

	public void updateBlocWidth() {
		blocWidth = DistanceConverter.GetGameObjectWidth(myTransform);
	}

	public void updateBlocBorders() {
		// Borders are centred on position.x, e.g. x 100, width 40 gives 80 to 120; call again
		// after the bloc moves.
		leftGlobalBorder = myTransform.position.x - blocWidth * 0.5f;
		rightGlobalBorder = myTransform.position.x + blocWidth * 0.5f;
	}

	public float getGlobalRightBorderPosition() {
		// Computed from the current position, unlike RightBorder, which keeps the value from the
		// last updateBlocBorders.
		return myTransform.position.x + blocWidth * 0.5f;
	}
	public float getLocalRightBorderPosition() {
		return myTransform.localPosition.x + blocWidth * 0.5f;
	}

	public void hide() {
		ObjectHelper.SetActive(base.gameObject, false);
	}

	public void show() {
		ObjectHelper.SetActive(base.gameObject, true);
	}

}
