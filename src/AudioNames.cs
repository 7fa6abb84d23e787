/// <summary>
/// Sound ids handed to the play functions as plain ints.
/// </summary>
public class AudioNames
{
	public const int Connect3 = 3;
}
