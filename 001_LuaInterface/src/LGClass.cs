using UnityEngine;

/// <summary>
/// Studio base of the game's scripts: Awake hands over to LGAwake, which subclasses override.
/// A subclass that declares its own Awake hides this one.
/// </summary>
public class LGClass : MonoBehaviour
{
	void Awake()
	{
		LGAwake();
	}

	public virtual void LGAwake()
	{
	}
}
