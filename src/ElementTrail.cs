/*
 * Builds a particle trail for a board element and turns it on and off. GetTrail instantiates the
 * trail prefab for the element's generation half a unit above it and parents it to the element. If
 * no emitter is assigned, it takes the child named IconSparksEmitter, and it returns the trail
 * switched off.
 */
using UnityEngine;

public class ElementTrail : MonoBehaviour 
{
	//trail settings
	protected static readonly string emiterGameObjectName = "IconSparksEmitter";
	protected static readonly Vector3 trailTrenslate = new Vector3(0f, 0.5f, 0f);
	
	public ParticleEmitter emiter;
	
	public static ElementTrail GetTrail(BasicElement element)
	{
		GameObject trail = Instantiate(Elements.GetTrail(element.Generation), element.transform.position + trailTrenslate, Quaternion.identity) as GameObject;
		trail.transform.parent = element.transform;
		
		ElementTrail comp = trail.GetComponent<ElementTrail>();
		
		if(comp == null) 
		{	
			comp = trail.AddComponent<ElementTrail>();
		}
		
		if (comp.emiter == null)
		{
			foreach (ParticleEmitter e in comp.GetComponentsInChildren<ParticleEmitter>())
			{
				// The first child with that name is used.
				if (e.name == emiterGameObjectName) { comp.emiter =  e;  break; }
			}
		}
		
		// Activate switches the trail's object and its emission back on together.
		comp.Deactivate();
		
		return comp;
	}						

	public void Activate()
	{
		SetActivated(true);
	}
	
	public void DeactivateWithDelay()
	{
		emiter.emit = false;
		// Emission stops at once, and the object is hidden after maxEnergy seconds so particles
		// already emitted can live out their lifetime.
		this.gameObject.InvokeWithDelay(emiter.maxEnergy, Deactivate);
	}
	
	public void Deactivate()
	{
		SetActivated(false);
	}
	
	public void SetActivated(bool flag)
	{
		gameObject.SetActiveRecursively(flag);
		emiter.emit = flag;
	}
}
