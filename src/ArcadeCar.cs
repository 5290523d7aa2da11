using UnityEngine;

public class ArcadeCar : MonoBehaviour {
	public bool effectHugRoad;
	public float energy;
	
	public void addEnergy(float amount)
	{
		energy += amount;
	}
}
