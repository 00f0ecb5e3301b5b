/*
 * Keeps the camera beside the player. X follows the player's x plus an offset, and y follows a
 * Catmull-Rom curve through the board points of nearby platforms. Every LateUpdate rebuilds four
 * control points. It streams the board transforms of the platform about to be destroyed, then
 * those of the queued platforms, through a splitter that adds intermediate points about 5 units
 * apart. The finder slides a window until the player's x lies between a and b, then takes one more
 * point as afterB.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameplayCamera : MonoBehaviour
{
	public Vector3 offset;
	public float lerpSpeed = 5f;
	
	MovementMotor player;
	
	static GameplayCamera _instance;
	public static GameplayCamera Instance
	{ get
		{
			if (_instance == null)
			{
				_instance = (GameplayCamera) FindObjectOfType(typeof(GameplayCamera));
			}
			return _instance;
		}
	}

	protected Transform _cachedTransform;
	public Transform cachedTransform { get { return (_cachedTransform == null) ? _cachedTransform = transform : _cachedTransform; } }
	
	void Awake()
	{
		_instance = this;
		player = GameManager.Player.GetComponent<MovementMotor>();
	}
	
	void Start()
	{
		// Z subtracts offset.z while x and y add, so a positive offset.z moves the camera toward
		// negative z from the player.
		float x = player.cachedTransform.position.x + offset.x;
		float y = player.cachedTransform.position.y + offset.y;
		float z = player.cachedTransform.position.z - offset.z;
		
		cachedTransform.position = new Vector3(x, y, z);
		
	}
	
	void LateUpdate()
	{
		UpdatePosition(false);
	}
	
	Vector3 a, b, beforeA, afterB;
	float lerpBetweenAB;
	
	float mPlayerXToFind;
	bool mIsPointsFound;
	bool mFirstPoint;
	bool mIsEnd;
	
	/// <summary>
	/// Must run before any point is inserted; it captures the player x that the window must
	/// bracket.
	/// </summary>
	void CurveFinderResetPoint()
	{
		mPlayerXToFind = player.cachedTransform.position.x;
		mFirstPoint = true;
		mIsPointsFound = false;
		mIsEnd = false;
	}
	
	void CurveFinderInsertPoint(Vector3 newPoint)
	{
		// Once afterB is set the window is frozen and later points are ignored.
		if (mIsEnd)
		{
			return;
		}
		
		// The first point fills all four slots, so a single point gives a flat curve at its
		// height.
		if (mFirstPoint)
		{
			a = newPoint;
			beforeA = newPoint;
			b = newPoint;
			afterB = newPoint;
			mFirstPoint = false;
			return;
		}

		if (mIsPointsFound)
		{
			afterB = newPoint;
			mIsEnd = true;
		}
		else
		{
			// Slides the window. Example: points at x 0, 5, 10 and player x 7. After the third
			// point a=5 and b=10, so lerpBetweenAB=(7-5)/(10-5)=0.4.
			beforeA = a;
			a = b;
			b = newPoint;
			
			if ((mPlayerXToFind >= a.x) && (mPlayerXToFind <= b.x))
			{
				lerpBetweenAB = (mPlayerXToFind - a.x) / (b.x - a.x);
				mIsPointsFound = true;

			}
		}		
	}
	
	void CurveFinderFinish()
	{
		// If the points ran out before a following point arrived, afterB repeats b.
		if (!mIsEnd)
		{
			afterB = b;
			mIsEnd = true;
		}
	}
	
	void CurveFinderLineSplitter(Vector3 newPoint)
	{
		if (mFirstPoint)
		{
			CurveFinderInsertPoint(newPoint);
			return;
		}
		
		float l = 5f;
		Vector3 p0 = b;
		Vector3 p1 = newPoint;
		float d = Vector3.Distance(p0, p1);
		// Example: a distance of 12 gives quantity 2.4 and steps 3, inserting the midpoint at
		// t=0.5 and then newPoint at t=1.
		float quantity = d / l;
		
		if (quantity > 1)
		{
			int steps = Mathf.CeilToInt(quantity);
			for (int i = 1; i < steps; ++i)
			{
				float t = i / (float) (steps - 1);
				Vector3 point = Vector3.Lerp(p0, p1, t);
				CurveFinderInsertPoint(point);
				if (mIsEnd)
				{
					return;
				}
			}
		}
		else
		{
			CurveFinderInsertPoint(newPoint);
		}
	}
	
	void updateControlPointsWithCurrentPlatform()
	{
		LinkedList<GameObject> platformsQueue = PlatformManager.PlatformQueue;
		CurveFinderResetPoint();
		
		// The outgoing platform's points are fed before those of the queued platforms.
		if (PlatformManager.PlatformToBeDestroyed != null)
		{
			PlatformPosition platformPosition = PlatformManager.PlatformToBeDestroyed.GetComponent<PlatformPosition>();
			if (platformPosition == null)
			{
				return;
			}
			
			List<Transform> boardTransforms = platformPosition.queryBoardTransformsList;
			foreach (Transform transform in boardTransforms)
			{
				CurveFinderLineSplitter(transform.position);
				if (mIsEnd)
				{
					break;
				}
			}
		}
		
		foreach(GameObject gameObject in platformsQueue)
		{
			PlatformPosition platformPosition = gameObject.GetComponent<PlatformPosition>();
			if (platformPosition == null)
			{
				return;
			}
			
			List<Transform> boardTransforms = platformPosition.queryBoardTransformsList;
			foreach (Transform transform in boardTransforms)
			{
				CurveFinderLineSplitter(transform.position);
				if (mIsEnd)
				{
					break;
				}
			}
			if (mIsEnd)
			{
				break;
			}
		}
		
		CurveFinderFinish();
	}
	
	/// <summary>
	/// Uniform Catmull-Rom on one axis: it returns P1 at t=0 and P2 at t=1, using P0 and P3 only to
	/// shape the tangents.
	/// </summary>
	float splineCatmullRom(float P0, float P1, float P2, float P3, float t)
	{
		return 0.5f * (
				   (2 * P1) +
				   (P2 - P0) * t +
				   (2*P0 - 5*P1 + 4*P2 - P3) * t * t +
				   (3*P1 - P0 - 3 * P2 + P3) * t * t * t
				   );
	}
	
	public void Reset()
	{
		// Clears any rotation, then recomputes the position at once.
		cachedTransform.rotation = Quaternion.identity;
		UpdatePosition(true);
	}
	
	void UpdatePosition(bool forceUpdate)
	{
		updateControlPointsWithCurrentPlatform();
		
		// Only x and y are recomputed; z keeps the value set in Start.
		Vector3 newPosition = cachedTransform.position;
		newPosition.x = player.cachedTransform.position.x + offset.x;
		newPosition.y = splineCatmullRom(beforeA.y, a.y, b.y, afterB.y, lerpBetweenAB) + offset.y;		
		cachedTransform.position = newPosition;
	}
}
