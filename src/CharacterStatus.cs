/// <summary>
/// States a battle Character passes through; GameManager checks Normal, Ready and Die.
/// </summary>
public enum CharacterStatus
{
	Normal = 0,
	Ready = 1,
	Damage = 2,
	Moving = 3,
	Die = 4,
};
