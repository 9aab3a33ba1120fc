/*
 * Audio option enums; Sounds has None as 0 and starts each block of entries at a multiple of ten.
 */
namespace Briletia.Sound
{
	public enum PanningModes
	{
		Fixed,
		Stereo,
		Spatial
	}

	public enum PitchModulations
	{
		None,
		Static,
		Continuous,
		Random
	}

	public enum Sounds
	{
		None,
		
		Menu_Move_01 = 1,
		Menu_Move_02,
		Menu_Select,
		Menu_Back,
		
		Jump_01 = 10,
		Jump_02,
		Step_01,
		Step_02,
		
		PointsScore = 20,
		PointsLost,
	}
}
