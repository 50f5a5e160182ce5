/// <summary>
/// Lists three award kinds with explicit values, so default(VedioAwardType) is None.
/// </summary>
public enum VedioAwardType{
	None = 0, 
	Jewel = 1,
	Gold = 2,
}
