using UnityEngine;

/// <summary>
/// Loads the sprites of an atlas from Resources ("atlas/sprite").
/// </summary>
public class ResControler {

	private static ResControler _instance;

	public static ResControler getInstance()
	{
		if (_instance == null)
		{
			_instance = new ResControler();
		}
		return _instance;
	}

	public Sprite getSprite(string atlas, string sprite)
	{
		return Resources.Load<Sprite>(atlas + "/" + sprite);
	}

	/// <summary>
	/// The frames of an atlas's frame animation, in their order.
	/// </summary>
	public Sprite[] getAnimationFrames(string atlas)
	{
		return new Sprite[] { Resources.Load<Sprite>(atlas) };
	}
}
