using UnityEngine;

public class CoinGuide : MonoBehaviour {
	
	public enum axisEnum {X, Z};
	public axisEnum axis; // axis the coin will fly along
	public bool positiveDirection = true;	// whether an object will go in a positive direction along given axis
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
