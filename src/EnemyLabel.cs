/*
 * Drives a screen-space label for a target. On the first frame with a target set, it caches the
 * label's RectTransform and the target's vehicle or building controller, and shows the health bar
 * only for those. Each later frame it places the label at the screen point of TrgetBounds nearest
 * the drone's fire start point and enlarges it as the drone gets closer. It also fills the health
 * bar and tints the pointer while a vehicle is disabled. It hides itself when the mission is
 * complete and destroys itself once the label or target is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyLabel : MonoBehaviour
{	
	[SerializeField]
	public Transform target;

	public Image health;
	public Image pointer;
	public Bounds TrgetBounds;

	bool isInited = false;

	private RectTransform label;

	private VechicleController targetVechicle;

	private BuildingController targetBuilding;

	private Vector3 offset = Vector3.zero;

	private Vector2 screenPosition = Vector2.zero;

	public Vector2 GetScreenPosition()
	{
		return screenPosition;
	}

	void Update()
	{
		if(Time.timeScale == 0)
		{
			return ;
		}

		if(WorldManager.instance.isMissionComplete)
		{
			gameObject.SetActive(false);
			return ;
		}
		
		if(!isInited)
		{
			// Initialisation is retried each frame until a target is assigned.
			isInited = target != null;

			if(isInited)
			{
				label = GetComponent<RectTransform>();
				targetVechicle = target.GetComponent<VechicleController>();
				targetBuilding = target.GetComponent<BuildingController>();
				
				if(health != null)
				{
					bool isEnemy = targetVechicle != null || targetBuilding != null;
					health.gameObject.SetActive(isEnemy);
				}

				if(target.GetComponent<BoxCollider>() != null)
				{
					offset = new Vector3(0 , target.GetComponent<BoxCollider>().bounds.size.y , 0);
				}
			}

		} else if(label != null && target != null)
		{
			if(WorldManager.instance.GetDrone() != null && WorldManager.instance.GetDrone() is DroneController)
			{
				DroneController drone = WorldManager.instance.GetDrone() as DroneController;

				// TrgetBounds is used as set on the component, not read from the target.
				screenPosition = WorldManager.instance.fightUI.GetScreenPosition(TrgetBounds.ClosestPoint(drone.weaponCtrl.FireStartPoint.position));

				label.anchoredPosition = screenPosition;

				float dist = (drone.GetPosition() - target.position).magnitude;
				
				if(dist > 250)
				{
					dist = 250;
				}
				// Distance is clamped to 250. At 250 or more the scale is 1, at 125 it is
				// (0.5*5)+1 = 3.5, and at 0 it is 6.
				label.transform.localScale = Vector3.one * ((1 - dist/250)*5 + 1);
			} else {
				label.transform.localScale = Vector3.one;
			}

			if(health != null)
			{
				if(targetVechicle != null)
				{
					health.fillAmount = targetVechicle.health/targetVechicle.startHealth;
				} else if(targetBuilding != null) {
					health.fillAmount = targetBuilding.health/targetBuilding.startHealth;
				}
			}

			if(targetVechicle != null)
			{
				if (targetVechicle.isDisabled)
				{
					pointer.color = Constants.DISABLED_COLOR;
				} 
				else 
				{
					pointer.color = Color.white;
				}
			}

		} else {
			// Reached when the target has been destroyed, which Unity reports as null.
			Destroy(gameObject);
		}
	}
}
