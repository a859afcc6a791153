using UnityEngine;

// A message box button: sends method to target when pressed; the default one only closes the box.
public class MessageBtnData
{
	public GameObject target;
	public string method;

	public MessageBtnData()
	{
		target = null;
		method = string.Empty;
	}

	public MessageBtnData(GameObject target, string method)
	{
		this.target = target;
		this.method = method;
	}

	public void Call()
	{
		if (target != null && method != string.Empty)
		{
			target.SendMessage(method);
		}
	}
}
