/*
 * Tracks how far the player has moved along x from a start marker as a whole number and reports
 * each change to the game manager. Game init and game over turn tracking on and off, and a reset
 * puts the player back at the marker. A revive after a platform fall places the player above the
 * current platform's start.
 */
using UnityEngine;

public class DistanceMonitor : MonoBehaviour {
    public int Distance {
        get {
            return distance;
        }
    }

    public Transform initialPosition;
    int distance;
    
    protected Transform _cachedTransform;
    public Transform cachedTransform {
        get {
            if(_cachedTransform == null) { 
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }

    void Awake () {
        GameCycle.OnGameInit += OnGameInit;
        GameCycle.OnGameReset += OnGameReset;
        GameCycle.OnGameOver += OnGameOver;

        GetComponent<Health>().OnRevived += OnRevived;
    }

    void Start () {
        distance = 0;
        cachedTransform.position = initialPosition.position;
    }

    void Update () {
        int lastDistance = distance;
        // The cast truncates toward zero, so 3.9 units gives 3 and -0.5 gives 0; only a change in
        // this integer triggers a report.
        distance = (int) (cachedTransform.position.x - initialPosition.position.x);
        if(lastDistance != distance) {
            GameManager.PlayerDistance(distance);
        }
    }

    void OnDestroy () {
        GameCycle.OnGameInit -= OnGameInit;
        GameCycle.OnGameReset -= OnGameReset;
        GameCycle.OnGameOver -= OnGameOver;

        GetComponent<Health>().OnRevived -= OnRevived;
    }

    void OnGameInit (GameMode mode) {
        enabled = true;
    }

    void OnGameReset () {
        Start();
    }

    void OnRevived (WayToDeath wayToDeath) {

        switch(wayToDeath) {
            case WayToDeath.NoLives:
                break;
            case WayToDeath.PlatformFall:
                Vector3 position = PlatformManager.CurrentPlatform.GetComponent<PlatformPosition>().WorldBegin();
                // Raises the respawn point 2 units above the platform's start.
                position.y += 2f;
                cachedTransform.position = position;
                break;
        }

    }

    void OnGameOver () {
        enabled = false;
    }
}
