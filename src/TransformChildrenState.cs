/*
 * Snapshots the active flag of a Transform and every descendant at construction, keyed by instance
 * ID; Restore later walks the hierarchy and puts those flags back.
 */
using UnityEngine;

using System.Collections.Generic;

public class TransformChildrenState
{
    private Transform parent;
    
    private Dictionary<int,bool> states;
    
    public TransformChildrenState(Transform parent)
    {
        this.parent = parent;
        states = new Dictionary<int, bool>();
        Save(parent);   
    }

    public void Restore()
    {
        Restore(parent);
    }
    
    private void Save(Transform tr)
    {
        states.Add(tr.GetInstanceID(), tr.gameObject.active);
        for (int i = 0; i < tr.childCount; ++i)
        {
                 Save(tr.GetChild(i));
        }
    }

    private void Restore(Transform tr)
    {
        if (states == null || states.Count == 0)
            return;
        bool oldState;
        // Children added after the snapshot have no entry and keep their current state, though
        // their own children are still walked.
        if (states.TryGetValue(tr.GetInstanceID(), out oldState))
        {
            tr.gameObject.active = oldState;
        }
        for (int i = 0; i < tr.childCount; ++i)
            Restore(tr.GetChild(i));
    }

}
