/*
 * On the first unpaused frame, records whether this object carries a BuildingController or a
 * VechicleController. Both flags read false until then.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour 
{
	public bool isBuilding
	{
		get;
		private set;
	}

	public bool isVechicle
	{
		get;
		private set;
	}

	bool isInited = false;

    void Update () 
	{
		if(Time.timeScale == 0)
		{
			return ;
		}

		if(isInited == false)
		{
			isInited = true;

			isBuilding = GetComponent<BuildingController>() != null;

			isVechicle = GetComponent<VechicleController>() != null;
            
		}
	}
}
