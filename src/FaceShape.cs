/// <summary>
/// Five face shape categories, numbered 0 to 4.
/// </summary>
public enum FaceShape
{
	Oval = 0,
	Square = 1,
	Round = 2,
	Base_Up_Triangle = 3,
	Base_Down_Triangle = 4,
}
