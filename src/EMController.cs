/*
 * Runs an expanding pulse effect. Launch places the object, plays a sound and at once disables
 * every vehicle and building within maxDistance for disableTime. Update then grows the object by
 * 10% per unpaused frame and rescales its texture to match. Once the scale passes maxDistance, it
 * hides the object again.
 */
using UnityEngine;

public class EMController : MonoBehaviour
{
	float maxDistance = 175;
	float disableTime = 15;

	bool isLaunched = false;
	Material material = null;

	void Update () 
	{
		if(Time.timeScale == 0)
		{
			return ;
		}

		if(isLaunched)
		{
			// Starting from scale 1, a growth factor of 1.1 per frame passes 175 after 55 frames,
			// so how long the pulse lasts depends on the frame rate.
			transform.localScale *= 1.1f;
			material.mainTextureScale = Vector2.one * transform.localScale.x/4;
			material.mainTextureOffset = Vector2.one * transform.localScale.x/2;
			if(transform.localScale.x > maxDistance)
			{
				isLaunched = false;
				gameObject.SetActive(false);
			}
		}
	}

	public void Launch(Vector3 from)
	{
		Dordevel.SoundManager.Play("emp", false, true);

		isLaunched = true;
		this.transform.position = from;
		transform.localScale = new Vector3(1 , 1 , 1);
		// Renderer.material returns this renderer's own material instance, so the texture changes
		// in Update affect only this pulse.
		this.material = GetComponent<MeshRenderer>().material;
		gameObject.SetActive(true);

		// Distance is measured once at launch, so the visual growth of the sphere has no effect on
		// which targets get disabled.
		foreach(VechicleController vechicle in WorldManager.instance.GetVechicles())
		{
			if(vechicle != null)
			{
				float dist = (vechicle.transform.position - transform.position).magnitude;
				if(dist <= maxDistance)
				{
					vechicle.Disable(disableTime);
				}
			}
		}

		foreach(BuildingController building in WorldManager.instance.GetBuildings())
		{
			if(building != null)
			{
				float dist = (building.transform.position - transform.position).magnitude;
				if(dist <= maxDistance)
				{
					building.Disable(disableTime);
				}
			}
		}
	}
}
