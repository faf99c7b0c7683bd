/// <summary>
/// Four tracking states, numbered 0 to 3, starting with Off.
/// </summary>
public enum TrackStatus
{
	Off = 0,
	Ok = 1,
	Recovering = 2,
	Init = 3,
}
