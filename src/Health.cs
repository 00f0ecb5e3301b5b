/*
 * Keeps the player's lives and death state. Hits lower lives unless the player is invincible or
 * already dead. Falling below the game manager's minimum height kills outright, except on a
 * building floor, where the game advances to the next floor instead. Each death raises OnDeath,
 * reports to the game manager and disables the component. With extraChance set, a coroutine two
 * seconds later resets state, grants one second of invincibility and raises OnRevived.
 */
using UnityEngine;
using System.Collections;
using System;

public class Health : MonoBehaviour {
    public bool Invincible { 
        get {
            return invincible;
        }
        set {
            invincible = value;
        }
    }
    public bool Dead {
        get {
            return dead;
        }
    }
    public int Lives {
        get {
            return lives;
        }
    }

    public HealthFX fx;

    public event Action OnDamage;
    public event Action<WayToDeath> OnDeath, OnRevived;

    public int initialLives = 3;
    public int lives = 3;

    public bool invincible = false;
    public bool dead = false;
    public bool extraChance = false;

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
    }

    void Start () {
        enabled = true;
        dead = false;
        lives = initialLives;
        extraChance = false;
    }

    void Update () {
        // Update is the fall check, so disabling the component after a death keeps one fall from
        // causing repeated deaths.
        if(cachedTransform.position.y < GameManager.MinHeight) {
            if(FloorManager.CurrentFloor == Platform.Floor.Building) {
                FloorManager.ToNext();
                return;
            }

            dead = true;
            
            if(OnDeath != null) {
                OnDeath(WayToDeath.PlatformFall);
            }

            // The second argument is true when no revive will follow, that is when extraChance is
            // false.
            GameManager.PlayerDeath(lives, !extraChance);
            
            enabled = false;

            if(extraChance) {
                StartCoroutine(Revive(WayToDeath.PlatformFall));
            }
        }
    }

	void OnDestroy () {
        GameCycle.OnGameInit -= OnGameInit;
        GameCycle.OnGameReset -= OnGameReset;
        GameCycle.OnGameOver -= OnGameOver;
	}

    public void OnHit () {
        if(invincible)
            return;

        if(dead)
            return;

        --lives;

        if(OnDamage != null) {
            OnDamage();
        }

        GameManager.PlayerHit(lives);

        if(fx) {
            fx.enabled = true;
        }

        if (lives <= 0) {
            // Clamps so that a hit at zero lives reports 0, not -1, to the death listeners.
            lives = 0;
            dead = true;
            
            if(OnDeath != null) {
                OnDeath(WayToDeath.NoLives);
            }

            GameManager.PlayerDeath(lives, !extraChance);
            
            enabled = false;

            if(extraChance) {
                StartCoroutine(Revive(WayToDeath.NoLives));
            }
        }
    }

    public void ExtraLife (int extraLifes) {
        lives += extraLifes;
        GameManager.ExtraLife(extraLifes);
    }

    IEnumerator Revive (WayToDeath wayToDeath) {
        yield return new WaitForSeconds(2);
        
        // The coroutine keeps running although the component was disabled, since disabling a
        // behaviour does not stop its coroutines. Start then clears dead, restores initialLives,
        // clears extraChance and re-enables the component.
        Start();
        GetComponent<PowerUpsController>().Invincibility(1f);

        if(OnRevived != null) {
            OnRevived(wayToDeath);
        }
        
        GameManager.PlayerLifeUpdated(lives);
        GameManager.PlayerRevived(wayToDeath);
    }

    void OnGameInit (GameMode mode) {
        enabled = true;
    }

    void OnGameReset () {
        Start();
    }

    void OnGameOver () {
        enabled = false;
    }
}
