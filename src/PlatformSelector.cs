/*
 * Picks each next platform: Next draws a placement (up, down or far) from weights keyed by the
 * previous placement, turns it into a gap and height the player can reach by jump physics, then
 * chooses a prefab of a weighted size whose height offset stays inside the spawn bounds. Up, Down
 * and Far bound the gap between a near and a far jump distance and sample between them with Rand,
 * which favours the near end. Awake must run before Next, since it builds the lookup and fetches
 * the player's MoveController.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class PlatformSelector : MonoBehaviour 
{
	private MoveController moveController;

	[System.Serializable]
	public class Weights
	{
		public SizeWeight size;

		public PositionWeight up;
		public PositionWeight down;
		public PositionWeight far;
	}

	[System.Serializable]
	public class PositionWeight
	{
		public int up;
		public int down;
		public int far;

		/// <summary>
		/// Weighted draw; e.g. up 2, down 1, far 1 gives choice 0..3, where 0 and 1 are Up, 2 is
		/// Down and 3 is Far. All zeros fall back to a uniform pick over the first three enum
		/// values.
		/// </summary>
		public Platform.Position Pick()
		{
			int total = up + down + far;
			if (total == 0)
				return (Platform.Position)UnityEngine.Random.Range(0, 3);
			int choice = UnityEngine.Random.Range (0, total);
			if (choice < up)
				return Platform.Position.Up;
			if (choice < up + down)
				return Platform.Position.Down;
			return Platform.Position.Far;
		}

		public void Normalize()
		{
			// Replaces an all-zero set with equal weights of 1.
			if (up + down + far == 0)
				up = down = far = 1;
		}
	}

	[System.Serializable]
	public class SizeWeight
	{
		public int largest;
		public int large;
		public int medium;
		public int small;
		public int smallest;

		/// <summary>
		/// Cumulative ranges run from smallest to largest, so smallest 1, small 3 maps choice 0 to
		/// Smallest and 1..3 to Small; all zeros give a uniform pick over the first five enum
		/// values.
		/// </summary>
		public Platform.Size Pick()
		{
			int total = largest + large + medium + small + smallest;
			if (total == 0)
				return (Platform.Size)UnityEngine.Random.Range (0, 5);
			int choice = UnityEngine.Random.Range (0, total);
			if (choice < smallest)
				return Platform.Size.Smallest;
			if (choice < smallest + small)
				return Platform.Size.Small;
			if (choice < smallest + small + medium)
				return Platform.Size.Medium;
			if (choice < smallest + small + medium + large)
				return Platform.Size.Large;
			return Platform.Size.Largest;
		}
	}

	/// <summary>
	/// Taken off an up step's height so the target sits just below the jump limit or the bounds
	/// top.
	/// </summary>
	private const float EPSILON = 0.002f;

	public string level;

	public Weights weights;

	private Dictionary<Platform.Position, PositionWeight> positions;

	/// <summary>
	/// Minimum distance kept between the previous end and the new begin while their height
	/// difference is under it; see TrueMin.
	/// </summary>
	private float radius = 5.0f;

	private void Awake()
	{
		// Keyed by the previous placement, so each weight set describes what may follow an up, a
		// down or a far step.
		positions = new Dictionary<Platform.Position, PositionWeight>();
		positions.Add(Platform.Position.Up, weights.up);
		positions.Add(Platform.Position.Down, weights.down);
		positions.Add(Platform.Position.Far, weights.far);
		moveController = GameManager.Player.GetComponent<MoveController>();
	}

	/// <summary>
	/// Chooses the platform to follow one placed as previous and ending at end: where it goes by
	/// the previous placement's weights, a reachable gap and height, and a prefab of a weighted
	/// size kept inside the spawn bounds. begin is where the new platform's begin goes.
	/// </summary>
	public GameObject Next(Platform.Position previous, Vector2 end, Dictionary<Platform.Size, List<GameObject>> platforms, out Platform.Position position, out Vector2 begin)
	{
		position = positions[previous].Pick();
		Vector2 step = (position == Platform.Position.Up) ? Up(end) : (position == Platform.Position.Down) ? Down(end) : Far(end);
		// step.x is an offset from end, but step.y is already an absolute height.
		begin = new Vector2(end.x + step.x, step.y);
		// platforms must hold a list for every size the size weights can produce.
		return Pick(platforms[weights.size.Pick()], begin.y, PlatformManager.SpawnBounds, true);
	}

	/// <summary>
	/// Chooses uniformly among prefabs whose Height offset keeps y plus that offset strictly inside
	/// the bounds' vertical range; when none fits and force is set, falls back to the prefab with
	/// the smallest absolute offset, otherwise null. An empty list gives null.
	/// </summary>
	private static GameObject Pick(List<GameObject> allPlatforms, float y, Bounds bounds, bool force)
	{
		List<GameObject> candidatePlatforms = new List<GameObject>();
		float minimum = Single.MaxValue;
		GameObject lower = null;
		foreach (var platform in allPlatforms)
		{
			var position = platform.GetComponent<PlatformPosition>();
			if (force && Mathf.Abs(position.Height()) < minimum)
			{
				lower = platform;
				minimum = Mathf.Abs(position.Height());
			}
			if (y + position.Height() > bounds.min.y && y + position.Height() < bounds.max.y)
			{
				candidatePlatforms.Add(platform);
			}
		}
		if (candidatePlatforms.Count > 0)
		{
			return candidatePlatforms[UnityEngine.Random.Range(0, candidatePlatforms.Count)];
		}
		return lower;
	}

	/// <summary>
	/// y1 is a rise of up to jumpHeight or 40% of the bounds height, cut so the platform stays
	/// within the bounds top; if that cut makes y1 negative, the near distance becomes a plain fall
	/// with no jump. The far distance is where the jump comes back down through y1.
	/// </summary>
	private Vector2 Up(Vector2 initialPosition)
	{
		float vx = moveController.HorizontalSpeed;
		float vy = moveController.VerticalSpeed;
		float gravity = Physics.gravity.y;
		float jumpHeight = moveController.JumpHeight;
		float y1 = Rand(0.0f, Mathf.Min(jumpHeight, PlatformManager.SpawnBounds.size.y * 0.4f));
		if (initialPosition.y + y1 > PlatformManager.SpawnBounds.max.y)
		{
			y1 = PlatformManager.SpawnBounds.max.y - initialPosition.y;
		}
		y1 -= EPSILON;
		float x1;
		if (y1 < 0.0f)
		{
			x1 = FormulaX2 (y1, vx, 0.0f, gravity);
		}
		else
		{
			x1 = FormulaX1 (y1, vx, vy, gravity);
		}
		x1 = TrueMin(y1, x1);
		float x2 = FormulaX2 (y1, vx, vy, gravity);

		float x = Rand (x1, x2);
		float y = initialPosition.y + y1;
		if (float.IsNaN (x) || float.IsInfinity (x))
		{
			Debug.Log ("PlatformSelector up: X error| min = " + x1 + " | max = " + x2);
		}
		if (float.IsNaN (y) || float.IsInfinity (y))
		{
			Debug.Log ("PlatformSelector up: Y error");
		}

		return new Vector2 (x, y);
	}
	
	/// <summary>
	/// y1 is a drop towards the bounds bottom but no deeper than 40% of the bounds height; the near
	/// distance is walking off the edge (vy 0) and the far one a full jump landing at y1.
	/// </summary>
	private Vector2 Down(Vector2 initialPosition)
	{
		float vx = moveController.HorizontalSpeed;
		float vy = moveController.VerticalSpeed;
		float gravity = Physics.gravity.y;
		float y1 = Rand(0.0f, Mathf.Max(PlatformManager.SpawnBounds.min.y - initialPosition.y, -PlatformManager.SpawnBounds.size.y * 0.4f));
		float x1 = FormulaX2 (y1, vx, 0.0f, gravity);	
		float x2 = FormulaX2 (y1, vx, vy, gravity);
		x1 = TrueMin(y1, x1);
		float x = Rand(x1, x2);
		float y = initialPosition.y + y1;
		if (float.IsNaN (x) || float.IsInfinity (x))
		{
			Debug.Log ("EasyLevelPlatformSelector down: X error");
		}
		if (float.IsNaN (y) || float.IsInfinity (y))
		{
			Debug.Log ("EasyLevelPlatformSelector down: Y error");
		}
		return new Vector2 (x, y);
	}

	/// <summary>
	/// Same height: the gap runs from the radius minimum to the full jump distance, e.g. vx 10, vy
	/// 10, gravity -10 gives 5 to 20.
	/// </summary>
	private Vector2 Far(Vector2 initialPosition)
	{
		float vx = moveController.HorizontalSpeed;
		float vy = moveController.VerticalSpeed;
		float gravity = Physics.gravity.y;
		float y1 = 0.0f;
		float x1 = 0.0f;
		float x2 = FormulaX2 (y1, vx, vy, gravity);
		x1 = TrueMin(y1, x1);
		float x = Rand(x1, x2);
		float y = initialPosition.y + y1;
		if (float.IsNaN (x) || float.IsInfinity (x))
		{
			Debug.Log ("EasyLevelPlatformSelector far: X error");
		}
		if (float.IsNaN (y) || float.IsInfinity (y))
		{
			Debug.Log ("EasyLevelPlatformSelector far: Y error");
		}
		return new Vector2 (x, y);
	}

	/// <summary>
	/// Acceptance curve 1 - r²: 1 at r 0, 0.75 at 0.5, 0 at 1.
	/// </summary>
	private float Probability(float r)
	{
		if (r < 0.0f || r > 1.0f)
		{
			Debug.LogError("CHOOSING PROBABYLITY OUTSIDE THE 0..1 RANGE");
			r = Mathf.Clamp01(r);
		}
		return Mathf.Clamp01(-r * r + 1.0f);
	}

	/// <summary>
	/// Horizontal distance at which a jump with vertical speed vy under gravity a (negative) first
	/// passes height y on the way up; e.g. y 0, vx 10, vy 10, a -10 gives 0.
	/// </summary>
	private float FormulaX1(float y, float vx, float vy, float a) 
	{
		if (float.IsNaN(a) || float.IsInfinity(a))
		{
			Debug.Log("FormularX1: A error");
		}
        return (vx * Mathf.Sqrt(2 * a * y + vy * vy) - vx * vy) / a;
    }

	/// <summary>
	/// The later root of the same trajectory, passing y on the way down; the same numbers give 20.
	/// A y above the jump peak makes the square root NaN.
	/// </summary>
	private float FormulaX2(float y, float vx, float vy, float a) 
	{
		if (float.IsNaN(a) || float.IsInfinity(a))
		{
			Debug.Log("FormularX2: A error");
		}
        return -(vx * Mathf.Sqrt(2 * a * y + vy * vy) + vx * vy) / a;
    }

	/// <summary>
	/// Rejection sampling: up to six tries of x, each accepted with probability 1 - x², so results
	/// lean towards 0; if all six are rejected it returns a plain uniform value.
	/// </summary>
	private float Seed()
	{
		for (int i = 0; i < 6; ++i)
		{
			float x = UnityEngine.Random.value;
			float y = UnityEngine.Random.value;
			float ref_x = Probability(x);
			if (y < ref_x)
			{
				return x;
			}
		}
		return Any();
	}

	/// <summary>
	/// Because Seed leans towards 0, results cluster near min, so shorter gaps and smaller height
	/// changes come up more often.
	/// </summary>
	private float Rand(float min, float max)
	{
		return Mathf.Lerp(min, max, Seed());
	}

	/// <summary>
	/// When the height difference h is under radius, pushes the minimum gap out to sqrt(radius² -
	/// h²) so the new begin lies at least radius from the old end; e.g. h 3 gives at least 4.
	/// </summary>
	private float TrueMin(float h, float min)
	{
		if (Mathf.Abs(h) < radius)
		{
			return Mathf.Max(min, Mathf.Sqrt(radius * radius - h * h));
		}
		else
		{
			return min;
		}
	}

	private float Any()
	{
		return UnityEngine.Random.value;
	}
}
