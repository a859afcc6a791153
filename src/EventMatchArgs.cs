/*
 * Event data for one match. Game.OnMatch deletes the previews and every chain cell except
 * lastModified, which becomes the merged result.
 */
using System;
using System.Collections;

public class EventMatchArgs : EventArgs
{
	public ArrayList chain;
	public ArrayList previews;
	public int generation;
	public Pair lastModified;

	public EventMatchArgs(ArrayList chain, ArrayList previews, int generation, Pair lastModified)
	{
		this.chain = chain;
		this.previews = previews;
		this.generation = generation;
		this.lastModified = lastModified;
	}
}
