/// <summary>
/// Enumerates powerup kinds, with None as value 0 and thus the default.
/// </summary>
public enum PowerupType 
{
	None, RocketYellow, RocketPurple, Speed, Blast, Mine
}
