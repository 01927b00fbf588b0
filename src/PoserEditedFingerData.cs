/// <summary>
/// Holds one edited hand pose: the model, unique model ID, hand side and preset index set by the
/// constructor, plus a list of edited finger rotations.
/// </summary>
public class PoserEditedFingerData
{
	public int baseModel;

	public int uniqueModelID;

	public int handSide;

	public int baseHandPresetIndex;

	public System.Collections.Generic.List<UnityEngine.Vector3> EditedFingerRot = new System.Collections.Generic.List<UnityEngine.Vector3>();

	public PoserEditedFingerData(int _model, int _uniqueID, int _handSide, int _presetIndex)
	{
		baseModel = _model;
		uniqueModelID = _uniqueID;
		handSide = _handSide;
		baseHandPresetIndex = _presetIndex;
	}
}
