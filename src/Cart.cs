/// <summary>
/// The player's coins and power-up counts, stored by DataUtil.
/// </summary>
public class Cart
{
	public int coin;
	public int boom;
	public int h_set;
	public int v_set;
	public int magic;
}
