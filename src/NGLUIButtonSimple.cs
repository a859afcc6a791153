using UnityEngine;

// A click sends functionName to target; subclasses override Send.
public class NGLUIButtonSimple : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	protected void OnClick()
	{
		Send();
	}

	protected virtual void Send()
	{
		target.SendMessage(functionName);
	}
}
