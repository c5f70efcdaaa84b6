/*
 * Holds layer-mask bitmasks built once from the "Stage" and "Rocks" layer names when the class is
 * first used; StageAndRocks has the bits of both layers set.
 */
using UnityEngine;

public class LayerMasks {

	private static int s_LayerMaskStage = LayerMask.GetMask("Stage");
	private static int s_LayerMaskRocks = LayerMask.GetMask("Rocks");
	private static int s_LayerMaskStageAndRocks = LayerMask.GetMask("Stage" , "Rocks");

	public static int Stage
	{
		get {
			return s_LayerMaskStage;
		}
	}

	public static int Rocks
	{
		get {
			return s_LayerMaskRocks;
		}
	}

	public static int StageAndRocks
	{
		get {
			return s_LayerMaskStageAndRocks;
		}
	}
}
