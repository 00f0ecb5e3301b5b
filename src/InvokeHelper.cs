/*
 * Schedules delayed method calls on unscaled real time. Invoke adds an entry to a static queue
 * sorted by due time, and Update calls the head entry through Unity's Invoke once its delay has
 * passed. Update also keeps its own delta and total from realtimeSinceStartup, which the wait
 * coroutines count, so waiting ignores Time.timeScale. Duplicate instances remove their component
 * in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InvokeHelper : MonoBehaviour {
	
	private static InvokeHelper _instance;
	private static List<MethodToInvoke> methodsToInvoke = new List<MethodToInvoke>();
	private static MethodToInvoke nextMethod;
	private static float totalTime;
	private static float deltaTime = 0;
	private static float lastTime;
	
	private static InvokeHelper Instance {
		get {
			if(!_instance) {
				_instance = (InvokeHelper)FindObjectOfType(typeof(InvokeHelper));
			}
			
			return _instance;	
		}
	}
	
	public static float DeltaTime {
		get {
			return deltaTime;	
		}
	}
	
	public static float TotalTime {
		get {
			return totalTime;
		}
	}
	
	private void Awake() {
		if(Instance != this) {
			Destroy(this);
		}
	}
	
	private void OnEnable() {
		// Restarting the timing on enable keeps the first delta from spanning the time the object
		// was disabled.
		totalTime = Time.realtimeSinceStartup;
		lastTime = Time.realtimeSinceStartup;
	}
		
	private void Update() {
		deltaTime = Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;
		totalTime += deltaTime;
			
		if(nextMethod == null)
			return;
		
		// Only the head of the queue is checked, so at most one call is made per frame. The queue
		// is ordered by due time.
		if(Time.realtimeSinceStartup - nextMethod.startTime >= nextMethod.time) {
			nextMethod.monoBehaviour.Invoke(nextMethod.methodName, 0);
			methodsToInvoke.Remove(nextMethod);
			
			nextMethod = methodsToInvoke.Count > 0 ? methodsToInvoke[0] : null;
		}
	}
	
	private IEnumerator Wait(float seconds) {
		
		float wait = 0;
		// The loop runs while the sum is at most seconds, so it yields at least one frame even for
		// zero.
		while(wait <= seconds) {
			yield return null;
			wait += DeltaTime;
		}
	}
	
	public static void Invoke(MonoBehaviour monoBehaviour, string methodName, float time) {
		
		MethodToInvoke mti = new MethodToInvoke(monoBehaviour, methodName, time);
		methodsToInvoke.Add(mti);
		methodsToInvoke.Sort(delegate(MethodToInvoke x, MethodToInvoke y) {
			// Sorted by absolute due time, startTime + time: entries queued at 10 s with delay 2
			// and at 11 s with delay 0.5 are due at 12 and 11.5, so the second comes first.
			return x.startTime + x.time < y.startTime + y.time ? -1 : 1;
		});
		
		nextMethod = methodsToInvoke[0];
	}
	
	public static IEnumerator WaitForSeconds(float seconds) {
		yield return Instance.StartCoroutine(Instance.Wait(seconds));
	}
	
	private class MethodToInvoke {
		public MonoBehaviour monoBehaviour;
		public string methodName;
		public float time;
		public float startTime;
		
		public MethodToInvoke(MonoBehaviour monoBehaviour, string methodName, float time) {
			this.monoBehaviour = monoBehaviour;
			this.methodName = methodName;
			this.time = time;
			this.startTime = Time.realtimeSinceStartup;
		}
	}
}
