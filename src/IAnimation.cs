using System.Collections;

/// <summary>
/// One animation of the results screen. Animate runs as a coroutine of the screen; Skip jumps to
/// the end state, and Done is then true.
/// </summary>
public interface IAnimation {

	bool Done { get; }

	IEnumerator Animate ();

	void Skip ();
}
