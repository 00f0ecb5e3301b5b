/*
 * Describes a platform's extent through begin and end marker transforms and raises OnCreated when
 * Created is called. Every measurement returns zero when either marker is unset. Width and Height
 * use local positions, while WorldBegin and WorldEnd use world positions. The board point list,
 * built once from the siblings of begin, feeds the gameplay camera's curve.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlatformPosition : MonoBehaviour 
{	
	public Platform.Position position;
	public Transform begin;
	public Transform end;
	
	public event System.Action OnCreated;
	public Platform.Position Position
	{
		get { return position; }
		set { position = value; }
	}
	
	protected Transform _cachedTransform;
	public Transform cachedTransform { get { return (_cachedTransform == null) ? _cachedTransform = transform : _cachedTransform; } }

	public void Created()
	{
		if (OnCreated != null)
		{
			OnCreated();
		}
	}
	
	public Vector3 WorldEnd()
	{
		if (begin == null || end == null)
		{
			return Vector3.zero;
		}
		return end.position;
	}
	
	public Vector3 WorldBegin()
	{
		if (begin == null || end == null)
		{
			return Vector3.zero;
		}
		return begin.position;
	}
	
	public float Height()
	{
		if (begin == null || end == null)
		{
			return 0;
		}
		return end.localPosition.y - begin.localPosition.y;
	}
	
	public float Width()
	{
		if (begin == null || end == null)
		{
			return 0;
		}
		return end.localPosition.x - begin.localPosition.x;
	}
	
	public Vector3 PositionFromBeginning(Vector3 point)
	{
		if (begin == null || end == null)
		{
			return Vector3.zero;
		}
		return new Vector3(
			point.x - begin.localPosition.x, 
			point.y - begin.localPosition.y, 			
			point.z);
	}

	public Vector3 ReSpawnPosition()
	{
		Vector3 point = WorldBegin();
		// Example: begin at world (10, 2, 0) with width 20 gives a respawn point of (12, 5, 0).
		point.x += Width() * 0.1f;
		point.y += 3;
		
		return point;
	}
	
	List<Transform> BoardPoints;
	public List<Transform> queryBoardTransformsList
	{
		get
		{
			if (BoardPoints == null)
			{
				BoardPoints = new List<Transform>();
				
				// Every child of begin's parent becomes a board point, begin and end included. The
				// list is cached on first access, so later child changes are not picked up.
				Transform boardPointsTransform = begin.parent;
				int size = boardPointsTransform.GetChildCount();
				for (int i = 0; i < size; ++i)
				{
					BoardPoints.Add(boardPointsTransform.GetChild(i));
				}
				// Names sort as strings, so P10 comes before P2 unless the numbers are
				// zero-padded.
				BoardPoints.Sort((x, y) => x.name.CompareTo(y.name));
			}
			
			return BoardPoints;
		}
	}
}
