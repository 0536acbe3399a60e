// A hurdle's impact names its sound; the values index SoundsManager's clips.
public enum SFX_TYPE {
	Jump,
	Coin,
	Cut,
	Blade,
	Explode,
	Burn,
	Boil,
	Smash
}
