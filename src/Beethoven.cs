/*
 * Counts music notes from GameManager while enabled and completes the mission when the total
 * reaches numberOfNotes.
 */
using UnityEngine;

public class Beethoven : Mission
{
	public int numberOfNotes;
    private int collected;

    private void OnEnable()
    {
        GameManager.OnMusicNotesCollected += OnMusicNotesCollected;
    }

	private void OnDisable()
	{
		GameManager.OnMusicNotesCollected -= OnMusicNotesCollected;
	}

	public override void Init()
    {
        base.Init();
        collected = 0;
	}

	private void OnMusicNotesCollected(int amount)
	{
		collected += amount;
		// OnCompleted disables this component, so OnDisable unsubscribes and no further notes are
		// counted.
		if (collected < numberOfNotes) return;
		OnCompleted();
	}
}
