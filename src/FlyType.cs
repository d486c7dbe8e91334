/// <summary>
/// Two flight modes: Fly (0) and Glide (1), nothing else.
/// </summary>
public enum FlyType{
	Fly,
	Glide
}
