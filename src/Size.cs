/*
 * Mutable pair of float width and height set in the constructor.
 */
using UnityEngine;

public class Size {

	public float width;

	public float height;

	public Size (float w, float h)
	{
		this.width = w;
		this.height = h;
	}

}
