/*
 * One match's chain cells, preview cells and generation, stored as given; EventMatchArgs carries
 * the same data plus lastModified.
 */
using System.Collections;

public class Match
{
	public ArrayList chain;
	public ArrayList previews;
	public int generation;

	public Match(ArrayList chain, ArrayList previews, int generation)
	{
		this.chain = chain;
		this.previews = previews;
		this.generation = generation;
	}
}
