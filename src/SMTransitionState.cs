/// <summary>
/// Names the three phases a transition can be in: in, out or hold.
/// </summary>
public enum SMTransitionState
{
	In, 
	Out,
	Hold
}
