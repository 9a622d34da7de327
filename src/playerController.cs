using UnityEngine;

/// <summary>
/// Moves the stone through three points in turn on each space press, easing toward each target.
/// </summary>
public class playerController : MonoBehaviour {

public GameObject stone;
public GameObject pointOne;
public GameObject pointTwo;
public GameObject pointThree;

public GameObject instantiatePoint;

public bool goToOne;
public bool goToTwo;
public bool goToThree;
private bool canInstantiateStone;


// Use this for initialization
void Start () {
	

}

// Update is called once per frame
void Update () {
// Space always restarts at leg one; the stone only jumps back to the start point once it has
// reached the last point.
if(Input.GetKeyDown("space")){
goToTwo = false;
goToThree = false;

goToOne = true;
if(canInstantiateStone){
	canInstantiateStone = false;
stone.transform.position = instantiatePoint.transform.position;
}
}
float distanceToStart = Vector3.Distance(stone.transform.position, instantiatePoint.transform.position);
float distanceToOne = Vector3.Distance(stone.transform.position, pointOne.transform.position);
float distanceToTwo = Vector3.Distance(stone.transform.position, pointTwo.transform.position);
float distanceToThree = Vector3.Distance(stone.transform.position, pointThree.transform.position);


// A 1 unit radius marks arrival; Lerp only approaches its target, so an exact match would never
// come.
if(distanceToOne < 1){
	goToOne = false;
	goToTwo = true;
}
if(distanceToTwo < 1){
	goToTwo = false;
	goToThree = true;


}
if(distanceToThree < 1){
		canInstantiateStone = true;

	}

}

void FixedUpdate(){

	if(goToOne){
	
	// Moves 3*deltaTime of the remaining gap each step, e.g. 0.06 at a 0.02s step, so the stone
	// slows as it nears the point.
	stone.transform.position = Vector3.Lerp(stone.transform.position, pointOne.transform.position, 3f * Time.deltaTime);

	}
if(goToTwo){
	
	stone.transform.position = Vector3.Lerp(stone.transform.position, pointTwo.transform.position, 3f * Time.deltaTime);

	}
if(goToThree){
	
	stone.transform.position = Vector3.Lerp(stone.transform.position, pointThree.transform.position, 3f * Time.deltaTime);

	}


}

}
