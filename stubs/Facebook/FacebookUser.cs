// Stands in for a Facebook user record (name, id, score, picture bytes or none) as the sign-in service answers it.
public class FacebookUser
{
	public string Name;
	public string Id;
	public int Score;
	public byte[] Picture;
}
