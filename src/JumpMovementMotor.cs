/*
 * Base jump component holding a Done flag that MoveController reads to move on to the next jump.
 */
using UnityEngine;

public class JumpMovementMotor : MonoBehaviour {
	protected bool done;

	public bool Done {
		get {
			return done;
		}
		set {
			done = value;
		}
	}
}
