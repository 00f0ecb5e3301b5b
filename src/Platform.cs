/*
 * Groups enums shared across the platform code: platform sizes, floors (including None),
 * positions, and the kinds of object spawned on platforms.
 */
using UnityEngine;

public class Platform 
{
	public enum Size
	{
		Smallest,
		Small,
		Medium,
		Large,
		Largest
	}

	public enum Floor
	{
		Street,
		Building,
		None
	}

	public enum Position
	{
		Up,
		Down,
		Far
	}
	
	public enum InteractionObject
	{
		Cone,
		Easel,
		PaperBox,
		Exhauster,
		LargeSkylight,
		SmallSkylight,
		LargeRooftop,
		SmallRooftop,
		MusicNote,
		BonusNote,
		SpecialBox,
		Battery,
		Elevator,
		Headphone,
		Boots
	}
}
