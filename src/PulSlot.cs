/*
 * Pairs a color with a count. The empty constructor leaves color null and count 0.
 */
using UnityEngine;

public class PulSlot  {

	public string color;
	public int count;

    public PulSlot() { }
    public PulSlot(string color, int count){
        this.color = color;
        this.count = count;
    }
}
