/// <summary>
/// Holds a name, a sprite name and a price, all set once in the constructor with no setters. The
/// price is a float, unlike the integer prices of the other shop items.
/// </summary>
public class ShopEntry
{
	private string m_name;

	private string m_spriteName;

	private float m_price;

	public ShopEntry(string iName, string iSpriteName, float iPrice)
	{
		m_name = iName;
		m_spriteName = iSpriteName;
		m_price = iPrice;
	}

	public string Name
	{
		get
		{
			return m_name;
		}
	}

	public string SpriteName
	{
		get
		{
			return m_spriteName;
		}
	}

	public float Price
	{
		get
		{
			return m_price;
		}
	}
}
