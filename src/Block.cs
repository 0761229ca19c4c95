/*
 * Reads the world-space width of the block's Collider2D. getWidth measures the bounds again on
 * each call, so it follows scale changes.
 */
using UnityEngine;
public class Block : MonoBehaviour {

    public static readonly int STOP = 1;
    public static readonly int MOVE = 2;
    public static readonly int INIT = 0;
    private float width;
    public int state;

	// Use this for initialization
	void Start () {
        Collider2D c = GetComponent<Collider2D>();
		if(!c) {
			Debug.LogError("Add Collider to block");
		}
		width = c.bounds.size.x;
	}

	public float getWidth()
	{
		return GetComponent<Collider2D>().bounds.size.x;
	}
}
