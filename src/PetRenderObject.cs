/// <summary>
/// Pairs a pet animation with the order number it was added in.
/// </summary>
public class PetRenderObject {
	public int addedOrder;
	public PetAnimation petAnim;
}
