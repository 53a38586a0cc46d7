using UnityEngine;

/// <summary>
/// Argument of eCommandType.RunTo: where to run, whether a new command may cut the run short and
/// whether it came from a double click.
/// </summary>
public class RunToCommandArg
{
	public Vector3 Position;
	public bool CanAbort;
	public bool DoubleClicked;

	public RunToCommandArg(Vector3 position, bool canAbort = true, bool bDoubleClicked = false)
	{
		Position = position;
		CanAbort = canAbort;
		DoubleClicked = bDoubleClicked;
	}
}
