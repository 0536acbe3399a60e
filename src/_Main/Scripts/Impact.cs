/// <summary>
/// Five values, None first; their order gives them the numbers 0 to 4.
/// </summary>
public enum Impact {
	None,
	Cut,
	Burn,
	Boil,
	Smash
}
