/*
 * A BaseListView subclass that adds only an empty public constructor.
 */
using UnityEngine;

public class ListView : BaseListView {
	public ListView()
	{
	}
}
